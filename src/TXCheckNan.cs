/*
 * Branches the state machine on the shared isNan flag that TXEnableNan or TXLoadNanOption set.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXCheckNan : TXActionBase {
	
	public FsmEvent isTrue;
	public FsmEvent isFalse;
	
	public override void OnEnter()
	{
		Fsm.Event(isNan ? isTrue : isFalse);
		
		Finish();
	}
}
