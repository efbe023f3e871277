/*
 * Sends isTrue once the server has reported at least one bet this round in times, and isFalse
 * otherwise.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXCheckHaveBet : TXActionBase {
	
	public FsmEvent isTrue;
	public FsmEvent isFalse;
	
	public override void OnEnter()
	{
		Fsm.Event(taixiuBet.times > 0 ? isTrue : isFalse);
		
		Finish();
	}
}
