/*
 * Hides the indicator at Awake, then on each state entry shows it only while new user messages
 * exist and the user is logged in.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class CommonUpdateIndicator : ActionBase
{
	[RequiredField]
	public FsmGameObject indicator;

	public override void Awake()
	{
		base.Awake();
		indicator.Value.SetActive(false);
	}

	public override void OnEnter()
	{
		bool flag = true;
		base.OnEnter();
		indicator.Value.SetActive(WSCheckNewUserMessages.newMessages > 0 && gameState.isLoggedIn == flag);
		Finish();
	}
}
