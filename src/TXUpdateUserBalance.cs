/*
 * Tweens a balance label to the user's current chip count each time the state is entered.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXUpdateUserBalance : ActionBase {
	
	// The label to update
	[CheckForComponent(typeof(UILabelIncrement))]
	[RequiredField]
	public FsmGameObject balanceLabel;
	
	protected UILabelIncrement balance;
	
	public override void Awake()
	{
		base.Awake();
		
		// The component is looked up once in Awake and reused, so balanceLabel must be set before
		// then.
		balance = balanceLabel.Value.GetComponent<UILabelIncrement>();
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		balance.TweenValue(gameState.userInfo.chips);
		
		Finish();
	}
}
