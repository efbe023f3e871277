using UnityEngine;

public class AppLaunch {

	// Helper script to check iOS app installed or not

	#if UNITY_IPHONE
	[System.Runtime.InteropServices.DllImport("__Internal")]
	#endif
	private static extern void _openUrl(string url);

	#if UNITY_IPHONE
	[System.Runtime.InteropServices.DllImport("__Internal")]
	#endif
	private static extern bool _checkAppInstalled(string url);

	public static void OpenUrl(string url){
		#if UNITY_IPHONE
		_openUrl(url);
		#else
		Debug.Log("Unity not implemented call on this platform");
		#endif
	}

	public static bool CheckAppInstalled(string url){
		#if UNITY_IPHONE
		return _checkAppInstalled(url);
		#else
		Debug.Log("Unity not implemented call on this platform");
		return false;
		#endif
	}

}
