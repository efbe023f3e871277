/*
 * On state entry, writes the user's points as "current / required" into the tooltip label and
 * makes the tooltip sprite 15 pixels wider than that label.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class CommonUpdateLevelTooltip : ActionBase
{
	[RequiredField]
	public FsmGameObject tooltipText;

	[RequiredField]
	public FsmGameObject tooltipRect;

	public override void OnEnter()
	{
		base.OnEnter();
		tooltipText.Value.GetComponent<UILabel>().text = GameState.FormatLong(gameState.userInfo.currentPoint) + " / " + GameState.FormatLong(gameState.userInfo.requiredPoint);
		tooltipRect.Value.GetComponent<UISprite>().width = tooltipText.Value.GetComponent<UILabel>().width + 15;
		Finish();
	}
}
