/*
 * Shows the bonus multiplier, then counts down timeWait seconds on a label each frame and fires
 * IsTrue when time runs out.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SLKCheckAutoSpinIdle : ActionBase
{
    [RequiredField]
    public FsmFloat timeWait;


    [RequiredField]
    public UILabel lbMultiplier;

    [RequiredField]
    public UILabel lbTime;
    private float timer = 0;

    [ActionSection("Kết quả")]
    [RequiredField] public FsmEvent IsTrue;
    [RequiredField] public FsmEvent IsFalse;

    public override void OnEnter()
    {
        if (lbMultiplier != null)
        {
            lbMultiplier.text = "Bắt đầu với điểm tích lũy X" + gameState.spinResult.bonusGameInfo.multiplier;
        }
        timer = 0;
    }

    public override void OnUpdate()
    {
        // OnEnter resets timer, so each entry restarts the count. The label shows the rounded
        // remaining time, e.g. timeWait 5 after 1.6s shows 3.
        timer = timer + Time.deltaTime;

        lbTime.text = (Mathf.RoundToInt(timeWait.Value - timer)).ToString();

        if (timer >= timeWait.Value)
        {
            Fsm.Event(IsTrue);
            Finish();
        }
    }
}
