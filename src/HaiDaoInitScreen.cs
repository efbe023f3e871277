/*
 * Binds the shared static labels and resets the static dig state in HaiDaoActionBase to 10 tries,
 * index 0 and no digs. This has to run before the other HaiDao actions use timesText or
 * multiplierText.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("HaiDaoActions")]
public class HaiDaoInitScreen : HaiDaoActionBase
{
	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject times;

	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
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
      
		// The multiplier comes from the current spin result and is shown with an "X" prefix, for
		// example "X3".
		multiplierText.text = "X" + gameState.spinResult.bonusGameInfo.multiplier;


		Finish();
	}
}
