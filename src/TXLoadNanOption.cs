/*
 * Restores isNan from the NanTX preference saved by TXEnableNan, treating a missing key as 0, and
 * sends isTrue or isFalse to match.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXLoadNanOption : TXActionBase {
	
	public FsmEvent isTrue;
	public FsmEvent isFalse;
	
	public override void OnEnter()
	{
		int n = PlayerPrefs.GetInt("NanTX", 0);
		
		if (n == 0) {
			Fsm.Event(isFalse);
			isNan = false;
		}
		else {
			Fsm.Event(isTrue);
			isNan = true;
		}
		
		Finish();
	}
}
