/*
 * Opens another Android app at a chosen screen, passing the signed-in user's details in a deep
 * link, or asks the launcher to start it when it is absent. IsPackageInstalled walks the
 * installed-application list through JNI, reading each package name with GetPackageName, and
 * OpenUrlInPackage sends a VIEW intent restricted to that package. Failures inside these calls are
 * logged, not thrown.
 */
using System;
using UnityEngine;
using AppLauncher;

namespace HutongGames.PlayMaker.Actions {
[ActionCategoryAttribute(ActionCategory.Application)]
public class ApplicationOpenApp : ActionBase {
	
	
	private const string packageName = "vn.seltarex.vqmmplus";
	public ScreenOpen sOpen;
	
	public override void OnEnter() {
		// Text fields are URL-escaped with null read as empty; ids and chip or coin counts are
		// appended as plain numbers, and the screen is the enum value's name.
		if(IsPackageInstalled("vn.seltarex.vqmmplus")) {
			OpenUrlInPackage("vqmmplusapp://?token="+Uri.EscapeDataString(gameState.userInfo.token ?? "")+"&screen="+sOpen.ToString()+"&username="+Uri.EscapeDataString(gameState.userInfo.accountName ?? "")+"&phone="+Uri.EscapeDataString(gameState.userInfo.phone ?? "")+"&accessid="+Uri.EscapeDataString(gameState.userInfo.accessId ?? "")+"&displayname="+Uri.EscapeDataString(gameState.userInfo.displayName ?? "")+"&userid="+gameState.userInfo.accountId+"&email="+Uri.EscapeDataString(gameState.userInfo.email ?? "")+"&chips="+gameState.userInfo.chips+"&coins="+gameState.userInfo.coins+"&acc1chips="+gameState.userInfo.acc1Chips+"&acc2chips="+gameState.userInfo.acc2Chips, packageName);
		} else {
			AndroidAppLauncher.LaunchApp("vn.seltarex.vqmmplus", true);
		}
		base.Finish();
	}
	
	public static bool IsPackageInstalled(string packageName) {
		bool result = false;
		
		// The local frame lets every Java reference made below be freed by the PopLocalFrame in
		// finally, even after an exception.
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try {
			using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject currentActivity = (AndroidJavaObject) unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity")) {
					using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager", new object[0])) {
						// Flag 0 asks for the list without extra metadata.
						using (AndroidJavaObject joAppList = packageManager.Call<AndroidJavaObject>("getInstalledApplications", new object[]{0})) {
							int num = joAppList.Call<int>("size", new object[0]);
							for (int i = 0; i < num; i++) {
								string app_package = GetPackageName(joAppList, i);
								// Stops at the first exact match; an empty name from a failed read
								// never matches.
								if(!string.IsNullOrEmpty(app_package) && packageName.Equals(app_package)) {
									result = true;
									break;
								}
							}
						}
					}
				}
			}
		}
		catch (Exception e) {
			// On failure the result stays false, so the caller treats the app as missing.
			UnityEngine.Debug.Log(e.Message);
		}
		finally {
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}
		return result;
	}
	
	private static void OpenUrlInPackage(string url, string targetPackage) {
		try {
			using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
			using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"))
			using (AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", url))
			using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", "android.intent.action.VIEW", uri)) {
				// setPackage returns the same intent, so its extra wrapper is disposed right away.
				intent.Call<AndroidJavaObject>("setPackage", targetPackage).Dispose();
				currentActivity.Call("startActivity", intent);
			}
		}
		catch (Exception e) {
			UnityEngine.Debug.Log(e.Message);
		}
	}
	
	private static string GetPackageName(AndroidJavaObject joApplicationInfoList, int index) {
		string result = string.Empty;
		AndroidJNI.AttachCurrentThread();
		AndroidJNI.PushLocalFrame(0);
		try {
			using (AndroidJavaObject joApplicationInfo = joApplicationInfoList.Call<AndroidJavaObject>("get", new object[]{index})) {
				result = joApplicationInfo.Get<string>("packageName");
			}
		}
		catch (Exception e) {
			UnityEngine.Debug.Log(e.Message);
			result = string.Empty;
		}finally {
			AndroidJNI.PopLocalFrame(IntPtr.Zero);
		}
		return result;
	}
}
}
