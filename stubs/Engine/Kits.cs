// Stands in for the smaller kits the scripts call: Vectrosity (lines), AppLauncher (Android app launcher),
// NativeToolbox (SMS composer), the web-view popup, Facebook's Utilities, the iOS Native store kit (a
// billing stand-in: nothing is ever paid unless a test completes the purchase), and Unity's
// Experimental.Networking UnityWebRequest (a real HTTP request to the GAME_SERVER address).
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;

namespace Vectrosity
{
	public enum Joins { None, Weld, Fill }
	public enum LineType { Continuous, Discrete }

	/// <summary>Keeps what it is given; Draw only counts.</summary>
	public class VectorLine
	{
		public static RenderTexture cameraRenderTexture;
		public static Color cameraClearColor;

		public string name;
		public Vector2[] points;
		public Color color = Color.white;
		public Material material;
		public float width;
		public LineType lineType = LineType.Discrete;
		public Joins joins = Joins.None;
		public bool active = true;
		public int depth;
		public int drawCount;

		public VectorLine(string name, Vector2[] points, Color color, Material material, float width)
			: this(name, points, color, material, width, LineType.Discrete) { }

		public VectorLine(string name, Vector2[] points, Color color, Material material, float width, LineType lineType)
		{
			this.name = name; this.points = points; this.color = color;
			this.material = material; this.width = width; this.lineType = lineType;
		}

		public VectorLine(string name, Vector2[] points, Material material, float width)
			: this(name, points, Color.white, material, width, LineType.Discrete) { }

		public void Draw() { drawCount++; }
		public void SetColor(Color color) { this.color = color; }

		public static void SetCameraRenderTexture(RenderTexture texture, Color clearColor)
		{
			cameraRenderTexture = texture;
			cameraClearColor = clearColor;
		}
	}
}

namespace AppLauncher
{
	/// <summary>Opens nothing: each call is recorded as "Name" or "Name:arg|arg" (text and enum arguments;
	/// the bool options are not part of the record).</summary>
	public static class AndroidAppLauncher
	{
		public enum SettingMode { SETTINGS, DEVELOPMENT_SETTINGS, WIFI_SETTINGS, BLUETOOTH_SETTINGS, LOCATION_SETTINGS }

		public static string LastLaunch;
		public static readonly List<string> Launches = new List<string>();

		static void Record(string what, params object[] args)
		{
			LastLaunch = args.Length == 0 ? what : what + ":" + string.Join("|", args);
			Launches.Add(LastLaunch);
		}

		public static void LaunchApp(string packageName, bool openStoreIfMissing) { Record("LaunchApp", packageName); }
		public static void LaunchDialPad(string number) { Record("LaunchDialPad", number); }
		public static void LaunchFB() { Record("LaunchFB"); }
		public static void LaunchGallery() { Record("LaunchGallery"); }
		public static void LaunchGmail(string to, string subject, string body, bool chooser) { Record("LaunchGmail", to, subject, body); }
		public static void LaunchPhonebook() { Record("LaunchPhonebook"); }
		public static void LaunchPlayStore(string query) { Record("LaunchPlayStore", query); }
		public static void LaunchSettings(SettingMode mode) { Record("LaunchSettings", mode); }
		public static void LaunchSkype(string user, bool call) { Record("LaunchSkype", user); }
		public static void LaunchSMS(string number, string text) { Record("LaunchSMS", number, text); }
		public static void LaunchTwitter(string user, bool flag) { Record("LaunchTwitter", user); }
		public static void LaunchWhatsAppToChat(string number, bool flag) { Record("LaunchWhatsAppToChat", number); }
		public static void ShareWithTwitter(string text, bool flag) { Record("ShareWithTwitter", text); }
		public static void ShareWithWhatsApp(string text, bool flag) { Record("ShareWithWhatsApp", text); }
	}
}

namespace NativeToolbox
{
	/// <summary>Shows nothing: keeps the last SMS the code asked to compose.</summary>
	public static class MessagingKit
	{
		public static string LastNumber, LastText;
		public static int Count;

		public static void ShowSMSComposer(string number, string text)
		{
			LastNumber = number; LastText = text; Count++;
		}
	}
}

namespace Facebook.Unity
{
	public static class Utilities
	{
		static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>Whole seconds since 1970-01-01 UTC (Unix time); a local or unspecified time counts as local.</summary>
		public static long TotalSeconds(DateTime dateTime) { return (long)(dateTime.ToUniversalTime() - Epoch).TotalSeconds; }
	}
}

namespace UnityEngine.Experimental.Networking
{
	public class UploadHandler { internal byte[] data; }

	public sealed class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { this.data = data; }
	}

	/// <summary>Receives the response body.</summary>
	public class DownloadHandler { internal byte[] data; }

	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	/// <summary>Send makes the request at once (synchronously) to the GAME_SERVER address (default
	/// http://127.0.0.1:8998), keeping the URL's path and query.</summary>
	public class UnityWebRequest : IDisposable
	{
		public string url, method;
		public UploadHandler uploadHandler;
		public DownloadHandler downloadHandler;
		/// <summary>HTTP status of the answer; 0 if no answer came.</summary>
		public long responseCode;
		readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

		public void SetRequestHeader(string name, string value) { headers.Add(new KeyValuePair<string, string>(name, value)); }

		public void Dispose() { }

		public AsyncOperation Send()
		{
			responseCode = 0;
			try
			{
				var msg = new HttpRequestMessage(new HttpMethod(method ?? "GET"), WWW.Local(url));
				if (uploadHandler != null && uploadHandler.data != null) msg.Content = new ByteArrayContent(uploadHandler.data);
				foreach (var h in headers)
					if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
					{
						msg.Content.Headers.Remove(h.Key);
						msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				using (var response = WWW.client.Send(msg))
				{
					responseCode = (long)response.StatusCode;
					if (downloadHandler != null)
						using (var ms = new System.IO.MemoryStream())
						{
							response.Content.ReadAsStream().CopyTo(ms);
							downloadHandler.data = ms.ToArray();
						}
				}
			}
			catch (Exception)
			{
				// No answer (server down, bad address, timeout): responseCode stays 0.
			}
			return new AsyncOperation { isDone = true, progress = 1f };
		}
	}
}

/// <summary>Opens nothing: keeps the page the code asked to show.</summary>
public static class PopupWebView
{
	public static string LastUrl;
	public static bool LastFlag;
	public static int LastWidth, LastHeight, Count;

	public static void CustomWebView(string url, bool flag, int width, int height)
	{
		LastUrl = url; LastFlag = flag; LastWidth = width; LastHeight = height; Count++;
	}
}

// ---- iOS Native store kit (billing stand-in) ----

public enum InAppPurchaseState { Purchased, Restored, Deferred, Failed }

public class ISN_Error
{
	public int Code;
	public string Description;
	public ISN_Error(int code, string description) { Code = code; Description = description; }
}

public class ISN_Result
{
	public bool IsSucceeded;
	public ISN_Error Error;
	public ISN_Result(bool succeeded) { IsSucceeded = succeeded; }
	public ISN_Result(ISN_Error error) { Error = error; }
}

public class IOSStoreKitResult : ISN_Result
{
	public string ProductIdentifier, TransactionIdentifier;
	public InAppPurchaseState State;
	public IOSStoreKitResult(string productId, InAppPurchaseState state, ISN_Error error) : base(error)
	{
		ProductIdentifier = productId; State = state;
		IsSucceeded = state == InAppPurchaseState.Purchased || state == InAppPurchaseState.Restored;
	}
}

public class IOSStoreKitRestoreResult : ISN_Result
{
	public IOSStoreKitRestoreResult(bool succeeded) : base(succeeded) { }
}

public class IOSStoreKitVerificationResponse { }

public class IOSProductTemplate
{
	public string Id;
	public bool IsAvaliable;
}

public static class IOSNativePopUpManager
{
	public static string LastTitle, LastMessage;
	public static void showMessage(string title, string message) { LastTitle = title; LastMessage = message; }
}

/// <summary>One instance per T, made on a new GameObject when first asked for.</summary>
public class ISN_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
	static T mInstance;

	public static T Instance
	{
		get
		{
			if (mInstance == null) mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
			return mInstance;
		}
	}

	public static T instance { get { return Instance; } }
}

/// <summary>Nothing is ever paid: BuyProduct answers Failed; only TestCompletePurchase, called by a test,
/// completes a purchase.</summary>
public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
	public static event Action<ISN_Result> OnStoreKitInitComplete;
	public static event Action<IOSStoreKitResult> OnTransactionComplete;
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;
	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;

	/// <summary>Error code of the unpaid answer.</summary>
	public const int NotPaidCode = 2;
	static int transactions;

	public readonly List<string> ProductIds = new List<string>();
	public List<IOSProductTemplate> Products = new List<IOSProductTemplate>();

	public void AddProductId(string productId)
	{
		if (!ProductIds.Contains(productId)) ProductIds.Add(productId);
	}

	/// <summary>The store answers at once with every product id added.</summary>
	public void LoadStore()
	{
		Products = new List<IOSProductTemplate>();
		foreach (string id in ProductIds) Products.Add(new IOSProductTemplate { Id = id, IsAvaliable = true });
		OnStoreKitInitComplete?.Invoke(new ISN_Result(true));
	}

	public void BuyProduct(string productId)
	{
		OnTransactionComplete?.Invoke(new IOSStoreKitResult(productId, InAppPurchaseState.Failed,
			new ISN_Error(NotPaidCode, "Not paid: no payment is made in this build")));
	}

	/// <summary>For tests only: answers a completed purchase of the product.</summary>
	public static void TestCompletePurchase(string productId)
	{
		OnTransactionComplete?.Invoke(new IOSStoreKitResult(productId, InAppPurchaseState.Purchased, null)
		{
			TransactionIdentifier = "test-" + (++transactions)
		});
	}
}
