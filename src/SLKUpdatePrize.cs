/*
 * Tweens a chosen prize label from zero up to a multiple of the last win, then finishes. The
 * multiple is picked by which of four prize tiers the action is set to.
 */
using HutongGames.PlayMaker;

public class SLKUpdatePrize : ActionBase {
    /// <summary>
    /// Each tier doubles the one before: Prize1 shows 2x the last win and Prize4 shows 16x, so a
    /// last win of 500 gives 1000, 2000, 4000 and 8000.
    /// </summary>
    public enum PrizeType {
        Prize1 = 0,
        Prize2 = 1,
        Prize3 = 2,
        Prize4 = 3
    }
    [RequiredField]
    public FsmGameObject ObjTween;
    public PrizeType Prize;
    public override void OnEnter() {
        base.OnEnter();
        switch (Prize)
        {
            case PrizeType.Prize1:
                ObjTween.Value.GetComponent<UILabelIncrement>().TweenValue(0, gameState.lastWinChip * 2);
                break;
            case PrizeType.Prize2:
                ObjTween.Value.GetComponent<UILabelIncrement>().TweenValue(0, gameState.lastWinChip * 4);
                break;
            case PrizeType.Prize3:
                ObjTween.Value.GetComponent<UILabelIncrement>().TweenValue(0, gameState.lastWinChip * 8);
                break;
            case PrizeType.Prize4:
                ObjTween.Value.GetComponent<UILabelIncrement>().TweenValue(0, gameState.lastWinChip * 16);
                break;
            // Any other enum value leaves the label untouched, and the action still finishes.
            default:
                break;
        }
        Finish();
    }
}
