/*
 * Tweens the owner's UILabelIncrement from 0 up to the last spin's win chips, then finishes.
 */
using UnityEngine;

public class IngameUpdateJackpotChipsText : ActionBase
{
	public override void OnEnter()
    {
        base.OnEnter();

        Owner.GetComponent<UILabelIncrement>().TweenValue(0, gameState.spinResult.winChips);
        Finish();
	}
}
