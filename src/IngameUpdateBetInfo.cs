/*
 * Tweens three HUD labels: the current room's bet per line, the number of bet lines, and their
 * product as the total bet.
 */
using UnityEngine;

using HutongGames.PlayMaker;

public class IngameUpdateBetInfo : ActionBase
{
	[RequiredField]
	public FsmGameObject betChip;

	[RequiredField]
	public FsmGameObject betLines;

	[RequiredField]
	public FsmGameObject totalBet;

	public override void OnEnter()
    {
        base.OnEnter();

        int roomId = gameState.roomId;
        int betChipValue = gameState.roomInfo[roomId].bet;
        int betLinesValue = gameState.betLines.Count;

        betChip.Value.GetComponent<UILabelIncrement>().TweenValue(betChipValue);
        betLines.Value.GetComponent<UILabelIncrement>().TweenValue(betLinesValue);
        // For example, a bet of 200 with 15 lines shows 200, 15 and 3000.
        totalBet.Value.GetComponent<UILabelIncrement>().TweenValue(betLinesValue * betChipValue);

        Finish();
	}
}
