/*
 * Shows a finished round's outcome by tweening the balance label to the current chips. A positive
 * winChip plays two win sounds and logs the amount won. A negative one plays the lose sound and
 * logs its absolute value.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXSetGameResult : TXActionBase {
	
	[RequiredField]
	public UILabelIncrement lbChip;
	
	[RequiredField]
	public UILabel lbLog;
	
	[RequiredField]
	public AudioClip winClip;
	
	[RequiredField]
	public AudioClip winRecordClip;
	
	[RequiredField]
	public AudioClip loseRecordClip;

	public override void OnEnter()
	{
		// Update Money
		lbChip.TweenValue(gameState.userInfo.chips);
		
		// A winChip of exactly zero changes only the balance label, with no sound and no log
		// entry.
		if(taixiuResult.winChip > 0)
		{
			// Update Audio
			NGUITools.PlaySound(winClip);
			NGUITools.PlaySound(winRecordClip);
			
			// Update Log
			lbLog.text = "Bạn vừa thắng " + GameState.FormatLong(taixiuResult.winChip) + " Sao";
			
			taixiuLog.AddLog(lbLog.text);
		}
		else if(taixiuResult.winChip < 0)
		{
			// Update Audio
			NGUITools.PlaySound(loseRecordClip);
			
			// Update Log
			lbLog.text = "Bạn vừa thua " + GameState.FormatLong(Mathf.Abs(taixiuResult.winChip)) + " Sao";
			
			// Each outcome message is also stored in the shared log that TXGetLog lists.
			taixiuLog.AddLog(lbLog.text);
		}
		
		Finish();
	}
}
