/*
 * Shows the shared message box by storing its text, button count and optional callback FSM in
 * static fields of the base class, then broadcasting the show event. The fields are set first so
 * the box finds them when the event arrives. Notifications use one button and confirmations use
 * two.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKMessageBox : MessageBoxBase
{
    public static void ShowNotification( string message )
    {
        ShowNotification( message, null );
    }
    
    public static void ShowNotification( string message, Fsm callback )
    {
        messageContent = message;
        buttons = 1;
        
		callbackFsm = callback;

        PlayMakerFSM.BroadcastEvent( "SDK-MESSAGEBOX / Show" );
    }
    
    public static void ShowConfirmation( string message, Fsm callback )
    {
        messageContent = message;
        buttons = 2;

        callbackFsm = callback;

        PlayMakerFSM.BroadcastEvent( "SDK-MESSAGEBOX / Show" );
    }
}
