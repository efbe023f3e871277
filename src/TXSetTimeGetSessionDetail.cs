/*
 * Copies the time value and the result and detail labels' text into taixiuResultHistory. Base
 * OnEnter is skipped, so no request is made.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXSetTimeGetSessionDetail : TXWSBase {
	
	public FsmInt Time;
	
	[RequiredField]
	public UILabel lbResult;
	
	[RequiredField]
	public UILabel lbDetail;
	
	public override void OnEnter()
	{
		taixiuResultHistory.time = Time.Value;
		taixiuResultHistory.resultDice = lbResult.text;
		taixiuResultHistory.sessionDetail = lbDetail.text;
	}
}
