/*
 * Fires IsTrue or IsFalse from gameState.enableAWS, then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class AWSCheckEnable : ActionBase
{
	[RequiredField]
	public FsmEvent IsTrue;
	[RequiredField]
	public FsmEvent IsFalse;
	
	public override void OnEnter ()
	{
		base.OnEnter();
		Fsm.Event(gameState.enableAWS ? IsTrue : IsFalse);
		Finish();
	}
}
