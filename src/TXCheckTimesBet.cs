/*
 * Sends isTrue while fewer than three bets are recorded this round (times 0 to 2) and isFalse from
 * the third on.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXCheckTimesBet : TXActionBase {
	
	public FsmEvent isTrue;
	public FsmEvent isFalse;
	
	public override void OnEnter()
	{
		Fsm.Event(taixiuBet.times < 3 ? isTrue : isFalse);
		
		Finish();
	}
}
