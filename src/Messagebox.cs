/*
 * Static entry points store the title, text, button mode and callback in shared base fields and
 * then broadcast the show event, so a later call overwrites any box still pending.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class MessageBox : MessageBoxBase
{
    public static void ShowNotification(string message)
	{
		ShowNotification("THÔNG BÁO", message, null);
	}
	
	public static void ShowNotification(string message, Fsm callback)
	{
		ShowNotification("THÔNG BÁO", message, callback);
	}
	
	public static void ShowNotification(string title, string message)
	{
		ShowNotification(title, message, null);
	}
	
	/// <summary>
	/// A null callback means no Accept or Decline event is sent back when a button is pressed.
	/// </summary>
	public static void ShowNotification(string title, string message, Fsm callback)
	{
		messageTitle = title;
		messageContent = message;
		buttons = BUTTON_ACCEPT;
		callbackFsm = callback;
		PlayMakerFSM.BroadcastEvent("MESSAGEBOX / Show");
	}
	
	public static void ShowConfirmation(string message, Fsm callback)
	{
		ShowConfirmation ("XÁC NHẬN", message, callback);
	}
	
	public static void ShowConfirmation(string title, string message, Fsm callback)
	{
		messageTitle = title;
		messageContent = message;
		buttons = BUTTON_ACCEPT_DECLINE;
		callbackFsm = callback;
		PlayMakerFSM.BroadcastEvent("MESSAGEBOX / Show");
	}
}
