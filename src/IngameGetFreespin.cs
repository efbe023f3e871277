/*
 * Shows the number of free spins won on the freeSpinText label. Outside auto-spin it finishes at
 * once. During auto-spin it keeps running, and once waitTime seconds have passed it sends
 * autoCloseEvent and finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class IngameGetFreespin : ActionBase {

    [RequiredField]
    [CheckForComponent(typeof(UILabel))]
    public FsmGameObject freeSpinText;
    [RequiredField]
    public FsmFloat waitTime;
    [RequiredField]
    public FsmEvent autoCloseEvent;

    protected float timer;

    public override void OnEnter() {
        base.OnEnter();

        timer = 0f;
        freeSpinText.Value.GetComponent<UILabel>().text = gameState.spinResult.freeSpins.ToString();
        if (!gameState.isAutoSpin) {
            Finish();
        }
    }

    public override void OnUpdate() {
        timer += Time.deltaTime;
        if (timer >= waitTime.Value) {
            Fsm.Event(autoCloseEvent);
            Finish();
        }
    }

}
