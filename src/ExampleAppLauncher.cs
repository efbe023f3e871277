/*
 * Draws a demo grid of buttons, each calling one AndroidAppLauncher method with sample arguments.
 * OnGUI runs for each GUI event, so the layout is rebuilt from fixed coordinates on every call.
 */
using UnityEngine;

using AppLauncher;
using Launcher = AppLauncher.AndroidAppLauncher;

public class ExampleAppLauncher : MonoBehaviour {
	private void OnGUI() {
		// The cursor starts from 10,10 on each call; rows step down by 50 pixels and the second
		// column starts at 160.
		float left = 10;
		float top = 10;
		
		if (GUI.Button (new Rect (left, top, 100, 35), "Facebook")) {
			Launcher.LaunchFB ();
		}
		
		left += 150;		
		if (GUI.Button (new Rect (left, top, 100, 35), "Gmail")) {
			Launcher.LaunchGmail ("example@gmail.com", "Demo Email", "This is message body.", true);
		}
		
		left = 10;
		top += 50;
		if (GUI.Button (new Rect (left, top, 100, 35), "Skype")) {
			Launcher.LaunchSkype ("userName", true);
		}
		
		left += 150;
		if (GUI.Button (new Rect (left, top, 100, 35), "Dial pad")) {
			Launcher.LaunchDialPad ("9900990011");
		}
		
		left = 10;
		top += 50;
		if (GUI.Button (new Rect (left, top, 100, 35), "SMS")) {
			Launcher.LaunchSMS ("9900990011", "This is message");
		}
		
		left += 150;
		if (GUI.Button (new Rect (left, top, 100, 35), "Settings")) {
			Launcher.LaunchSettings (Launcher.SettingMode.DEVELOPMENT_SETTINGS);
		}

		left = 10;
		top += 50;
		if (GUI.Button (new Rect (left, top, 100, 35), "Gallery")) {
			Launcher.LaunchGallery ();
		}

		left += 150;
		if (GUI.Button (new Rect (left, top, 100, 35), "Play Store")) {
			Launcher.LaunchPlayStore ("google");
		}

		left = 10;
		top += 50;
		if (GUI.Button (new Rect (left, top, 100, 35), "Contacts")) {
			Launcher.LaunchPhonebook ();
		}

		// The Contacts row has only one button, so the next row starts directly below it.
		left = 10;
		top += 50;
		// These buttons are 150 wide, so the second column moves to 180 and keeps a 20 pixel gap.
		if (GUI.Button (new Rect (left, top, 150, 35), "WhatsApp Message")) {
			Launcher.ShareWithWhatsApp ("This is  text message", true);
		}
		
		left = 180;
		if (GUI.Button (new Rect (left, top, 150, 35), "WhatsApp Chat")) {
			Launcher.LaunchWhatsAppToChat ("+919988776655", true);
		}

		left = 10;
		top += 50;
		if (GUI.Button (new Rect (left, top, 150, 35), "Twitter Feed")) {
			Launcher.LaunchTwitter (string.Empty, true);
		}
		
		left = 180;
		if (GUI.Button (new Rect (left, top, 150, 35), "Twitter Post")) {
			Launcher.ShareWithTwitter ("This is message", true);
		}

		left = 10;
		top += 50;
		if (GUI.Button (new Rect (left, top, 150, 35), "Custom app")) {
			Launcher.LaunchApp ("com.freecharge.android", true);
		}
	}
}
