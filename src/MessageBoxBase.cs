/*
 * Holds the static title, text, button mode and callback FSM that pass from the callers that show
 * a box to the actions that render it and answer it.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public abstract class MessageBoxBase : FsmStateAction
{
	public const int BUTTON_ACCEPT = 1;
	public const int BUTTON_ACCEPT_DECLINE = 2;
	
	protected static string messageTitle;
	protected static string messageContent;
	protected static int buttons;
	protected static Fsm callbackFsm;
}
