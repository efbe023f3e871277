/*
 * Tweens the chips label on the owner-targeted object to the user's current chip count, looking up
 * and caching that UILabelIncrement on the first entry only.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Machine")]
public class IngameUpdateUserChips : ActionBase
{
	// Refer to chips
	[RequiredField]
	public FsmOwnerDefault chips;

	protected UILabelIncrement chipsLabel;
	
    public override void OnEnter()
    {
		base.OnEnter();

		if(chipsLabel == null)
		{
			chipsLabel = Fsm.GetOwnerDefaultTarget(chips).GetComponent<UILabelIncrement>();
		}
		chipsLabel.TweenValue(gameState.userInfo.chips);
		
		Finish();
	}
}
