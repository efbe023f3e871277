/*
 * Loads the player's level progress from GetUserLevel into gameState.userInfo and fires
 * successEvent. In free play (roomId 0) it skips the request and succeeds at once. Errors and
 * empty replies send the optional fail event.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;

public class WSGetUserLevel : WSBase 
{
	[RequiredField]
	public FsmEventTarget successTarget;
	[RequiredField]
	public FsmEvent successEvent;
	
	public FsmEventTarget failTarget;
	public FsmEvent failEvent;

	public override void OnEnter ()
	{
		if (gameState.roomId != 0) {
			service = "GetUserLevel/" + gameState.userInfo.token;
			base.OnEnter ();
		} else {
			base.Fsm.Event (successTarget, successEvent);
			base.Finish ();
		}
	}
	
	protected override void ProcessIOError (string error)
	{

		if (failTarget != null && failEvent != null)
			base.Fsm.Event (failTarget, failEvent);
	}

	protected override void ProcessErrorResult (int code , string message)
	{		
		
		if (failTarget != null && failEvent != null)
			base.Fsm.Event (failTarget, failEvent);
	}

	protected override void ProcessEmptyResult ()
	{
		
		if (failTarget != null && failEvent != null)
			base.Fsm.Event (failTarget, failEvent);
	}

	protected override void ProcessSuccessResult (IDictionary result)
	{
		// The reply's lines and require fields become the current and required points; reward is
		// kept as text.
		gameState.userInfo.level = int.Parse (result ["level"].ToString ());
		gameState.userInfo.currentPoint = int.Parse (result ["lines"].ToString ());
		gameState.userInfo.requiredPoint = int.Parse (result ["require"].ToString ());
		gameState.userInfo.reward = result ["reward"].ToString ();
		base.Fsm.Event (successTarget, successEvent);
	}
	
}
