/*
 * Sends isTrue when no bet request is in flight (isBetting false) and isFalse while TXWSBet is
 * waiting for a reply.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXCheckCanBet : TXActionBase {
	
	public FsmEvent isTrue;
	public FsmEvent isFalse;
	
	public override void OnEnter()
	{
		Fsm.Event(!taixiuBet.isBetting ? isTrue : isFalse);
		
		Finish();
	}
}
