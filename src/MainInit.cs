/*
 * Startup action: reads a comma-separated config file from streaming assets into game state,
 * records Android device identifiers, and instantiates the start screens under the owner. Which
 * screens are built depends on whether a room has already been chosen.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using System.IO;

[ActionCategory("Main")]
public class MainInit : ActionBase
{
	[RequiredField]
	public FsmString[] screenNames;
	
	public override void OnEnter()
	{
		base.OnEnter();

		// Read configuration
		string configFile = Path.Combine(Application.streamingAssetsPath, "config");
		
		string content;
		// A path containing a URL scheme, as streaming assets have inside an Android package,
		// can't be read with File, so WWW is used and polled until done, blocking this frame.
		if(configFile.Contains("://"))
		{
			WWW www = new WWW(configFile);
			while(!www.isDone);
			content = www.text;
		}
		else
		{
			content = File.ReadAllText(configFile);
		}
		// The first four comma-separated fields map, in order, to service id, service key, cp id
		// and Facebook id; a file with fewer fields throws IndexOutOfRangeException.
		string[] keys = content.Split(',');
		gameState.serviceId = keys[0];
		gameState.serviceKey = keys[1];
		gameState.cpId = keys[2];
        gameState.facebookId = keys[3];
		gameState.deviceUid = GetDeviceId();
		gameState.imei = GetIMEI();
		
		// Init first-time game start screen
		Transform gameplayTransform = Owner.transform;

		// With no room (-1), every name except the last is instantiated; otherwise every name
		// except the second-to-last. With four names that gives indices 0 to 2, or 0, 1 and 3.
		if (gameState.roomId == -1)
		{
			for(int i = 0; i < screenNames.Length - 1; i++)
			{
				string screenName = screenNames[i].Value;
				GameObject tempChildInstance = UnityEngine.Object.Instantiate(Resources.Load(screenName)) as GameObject;
				Transform childTransform = tempChildInstance.transform;
				childTransform.parent = gameplayTransform;
				childTransform.localPosition = Vector3.zero;
				Vector3 newScale = new Vector3(1f, 1f, 1f);
				childTransform.localScale = newScale;
			}
		}
		else
		{
			for(int i = 0; i < screenNames.Length; i ++)
			{
				if (i != screenNames.Length - 2)
				{
					string screenName = screenNames[i].Value;
					GameObject tempChildInstance = UnityEngine.Object.Instantiate(Resources.Load(screenName)) as GameObject;
					Transform childTransform = tempChildInstance.transform;
					childTransform.parent = gameplayTransform;
					childTransform.localPosition = Vector3.zero;
					Vector3 newScale = new Vector3(1f, 1f, 1f);
					childTransform.localScale = newScale;
				}
				
			}
		}
		
		Finish();
	}
	
	/// <summary>
	/// Reads the Settings.Secure android_id value through JNI, using the content resolver of the
	/// current Unity activity.
	/// </summary>
	protected string GetDeviceId()
	{
		AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentAct = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject ContentResolver = currentAct.Call<AndroidJavaObject>("getContentResolver");
		AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
		return secure.CallStatic<string>("getString", ContentResolver, "android_id");
	}
	
	/// <summary>
	/// Asks the Android telephony service for its device id through JNI.
	/// </summary>
	protected string GetIMEI()
	{
		AndroidJavaClass jUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentAct = jUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject telephonyManager = currentAct.Call<AndroidJavaObject>("getSystemService", "phone");
		return telephonyManager.Call<string>("getDeviceId");
	}
}
