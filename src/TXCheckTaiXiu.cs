/*
 * Branches on the dice total: 10 or less sends xiuEvent, and 11 or more sends taiEvent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXCheckTaiXiu : TXActionBase {
	
	public FsmEvent taiEvent;
	
	public FsmEvent xiuEvent;
	
	public override void OnEnter()
	{
		Fsm.Event(taixiuResult.totalDice < 11 ? xiuEvent : taiEvent);
		
		Finish();
	}
}
