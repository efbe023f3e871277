/*
 * Tweens the jackpot label to the current room's jackpot value.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameUpdateJackpotInfo : ActionBase
{
    [RequiredField]
    public FsmOwnerDefault jackpot;

    protected UILabelIncrement jackpotLabel;

    public override void OnEnter()
    {
        base.OnEnter();

        if (jackpotLabel == null)
        {
            // The label is looked up once, so changing the jackpot target later has no effect on
            // this action instance.
            jackpotLabel = Fsm.GetOwnerDefaultTarget(jackpot).GetComponent<UILabelIncrement>();
        }

        jackpotLabel.TweenValue(gameState.roomInfo[gameState.roomId].jackpot);

        Finish();
    }
}
