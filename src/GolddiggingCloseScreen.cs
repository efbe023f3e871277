/*
 * Ends the gold digging game by clearing the running flag and the spin's bonus game info, then
 * sends continueEvent to continueTarget.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class GolddiggingCloseScreen : GolddiggingActionBase
{
	[RequiredField]
	public FsmEventTarget continueTarget;

	[RequiredField]
	public FsmEvent continueEvent;

	public override void OnEnter()
	{
		base.OnEnter();
		isRunning = false;
		gameState.spinResult.bonusGameInfo = null;
		base.Fsm.Event(continueTarget, continueEvent);
		Finish();
	}
}
