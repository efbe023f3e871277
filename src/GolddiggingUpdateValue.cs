/*
 * Multiplies the value label by the current bonus multiplier with a tween, adds the same amount in
 * chips to the user and then sends updateMoneyEvent.
 */
using HutongGames.PlayMaker;

public class GolddiggingUpdateValue : GolddiggingActionBase
{
	[RequiredField]
	public FsmEventTarget updateMoneyTarget;

	[RequiredField]
	public FsmEvent updateMoneyEvent;

	[RequiredField]
	[CheckForComponent(typeof(UILabelIncrement))]
	public UILabelIncrement valueText;

	public override void OnEnter()
	{
		base.OnEnter();
		long value = valueText.value;
		valueText.TweenValue(value * gameState.spinResult.bonusGameInfo.multiplier);
		// A "K" suffix means the label holds thousands: value 8 with multiplier 3 adds 8 * 3 *
		// 1000 = 24000 chips.
		int num = ((!valueText.surfix.Equals("K")) ? 1 : 1000);
		gameState.userInfo.chips += value * gameState.spinResult.bonusGameInfo.multiplier * num;
		base.Fsm.Event(updateMoneyTarget, updateMoneyEvent);
		Finish();
	}
}
