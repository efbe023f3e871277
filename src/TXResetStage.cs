/*
 * Sets taiXiuInfo.stage to the literal "NONE".
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXResetStage : TXActionBase {
	
	public override void OnEnter()
	{
		taiXiuInfo.stage = "NONE";
		
		Finish();
	}
}
