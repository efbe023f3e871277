/*
 * Starts a gold digging round. It caches the times and multiplier labels in shared static fields
 * that later digging actions write to, then resets the index, the total and the in-progress mask
 * and sets 10 digs. It must run before those actions.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class GolddiggingInitScreen : GolddiggingActionBase
{
	[CheckForComponent(typeof(UILabel))]
	[RequiredField]
	public FsmGameObject times;

	[CheckForComponent(typeof(UILabel))]
	[RequiredField]
	public FsmGameObject multiplier;

	public override void OnEnter()
	{
		base.OnEnter();
		timesText = times.Value.GetComponent<UILabel>();
		multiplierText = multiplier.Value.GetComponent<UILabel>();
		dataIdx = 0;
		remainingTimes = 10;
		totalDigged = 0;
		diggingStates = 0;
		timesText.text = remainingTimes.ToString();
		multiplierText.text = "X" + gameState.spinResult.bonusGameInfo.multiplier;
		Finish();
	}
}
