/*
 * Resets the inherited free-spin earned and done counters to zero, then sends continueEvent to
 * continueTarget.
 */
using HutongGames.PlayMaker;

public class IngameCloseFreespinResult : ActionBase {

    [RequiredField]
    public FsmEventTarget continueTarget;
    [RequiredField]
    public FsmEvent continueEvent;

    public override void OnEnter() {
        base.OnEnter();

        freeSpinEarned = 0;
        freeSpinDone = 0;
        Fsm.Event(continueTarget, continueEvent);

        Finish();
    }

}
