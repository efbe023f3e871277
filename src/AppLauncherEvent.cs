/*
 * Receives OnSuccess and OnError messages and ignores both.
 */
using UnityEngine;

using AppLauncher;

public class AppLauncherEvent : MonoBehaviour {
	void OnSuccess (string message) {
	}
	
	void OnError (string message) {
	}
}
