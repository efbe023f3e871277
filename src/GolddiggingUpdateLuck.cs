/*
 * Sends updateEvent by name to the FSM stored by the last luck hole in GolddiggingShowHole, so a
 * luck hole must have been dug first.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class GolddiggingUpdateLuck : GolddiggingActionBase
{
	[RequiredField]
	public FsmString updateEvent = "GOLD DIGGING / Update Luck";

	public override void OnEnter()
	{
		base.OnEnter();
		luckyHoleFsm.Event(updateEvent.Value);
		Finish();
	}
}
