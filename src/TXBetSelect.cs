/*
 * Records the chosen side as option 1 when betTai is true and 0 otherwise.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXBetSelect : TXActionBase {
	
	public FsmBool betTai;
	
	public override void OnEnter()
	{
		taixiuBet.option = betTai.Value ? 1 : 0;
		
		Finish();
	}
}
