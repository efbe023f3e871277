/*
 * Sends isTrue when taiXiuInfo.remaining is zero or more and isFalse when it is negative.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXCheckMaintain : TXActionBase {
	
	public FsmEvent isTrue;
	public FsmEvent isFalse;
	
	public override void OnEnter()
	{
		Fsm.Event(taiXiuInfo.remaining >= 0 ? isTrue : isFalse);
		
		Finish();
	}
}
