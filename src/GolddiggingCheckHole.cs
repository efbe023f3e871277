/*
 * Starts a dig only when digs remain and no dig is in progress; it disables the button, sets the
 * bit for the current data index and sends digEvent.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class GolddiggingCheckHole : GolddiggingActionBase
{
	[RequiredField]
	public FsmEvent digEvent;

	public override void OnEnter()
	{
		base.OnEnter();
		if (remainingTimes > 0 && diggingStates == 0)
		{
			base.Owner.GetComponent<UIButton>().isEnabled = false;
			diggingStates |= 1 << (dataIdx & 0x1F);
			base.Fsm.Event(digEvent);
		}
		Finish();
	}
}
