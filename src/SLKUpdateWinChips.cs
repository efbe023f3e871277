/*
 * Tweens the owner's label from its shown amount to the last win, then fires winEvent or
 * loseEvent.
 */
using HutongGames.PlayMaker;

public class SLKUpdateWinChips : ActionBase {
    [RequiredField]
    public FsmEvent winEvent;
    [RequiredField]
    public FsmEvent loseEvent;

    public override void OnEnter() {
        Owner.gameObject.GetComponent<UILabelIncrement>().TweenValue(
            long.Parse(Owner.GetComponent<UILabel>().text.Replace(".", string.Empty)),
            gameState.lastWinChip);
        // A last win of zero or below counts as a loss. The tween toward that value has already
        // started.
        Fsm.Event(gameState.lastWinChip <= 0 ? loseEvent : winEvent);
        Finish();
    }
}
