/*
 * Leaves the current room. In every case, spin state is cleared and roomId is set to −1.
 * LeaveSlots is called only when roomId was not 0. Replies are ignored, so local state has already
 * left the room even if the request fails.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;

public class WSLeaveRoom : WSBase 
{
	
	
	public override void OnEnter()
	{
		gameState.spinResult.payLines	= null;
		gameState.isAutoSpin	=	false;
		gameState.isSpinning	=	false;

		if (gameState.roomId != 0) {
			gameState.roomId = -1;
			service = "LeaveSlots/" + gameState.userInfo.token;
			base.OnEnter ();
		}
		else {
			gameState.roomId = -1;
			base.Finish ();
		}
	}
	#region implemented abstract members of WSBase
	
	protected override void ProcessIOError (string error)
	{
	}
	
	protected override void ProcessErrorResult (int code , string message)
	{
	}
	
	#endregion

	protected override void ProcessSuccessResult (IDictionary result)
	{
	}
	
}
