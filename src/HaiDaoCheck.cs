/*
 * Starts a dig only when free tries remain and no dig bit is set, marking the bit for the current
 * dataIdx in the shared static state, then fires digEvent.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("HaiDaoActions")]
public class HaiDaoCheck : HaiDaoActionBase
{
    [RequiredField]
    public FsmEvent digEvent;

    public override void OnEnter()
    {
        base.OnEnter();

        Debug.Log("remainingTimes: " + remainingTimes);
        Debug.Log("diggingStates: " + diggingStates);
        if (remainingTimes > 0 && diggingStates == 0)
        {
         
            // The collider is turned off so the same object cannot start a second dig.
            Owner.GetComponent<BoxCollider>().enabled = false;

            // Example: dataIdx 3 sets bit 8. Masking with 31 keeps the shift inside the 32 bits of
            // an int.
            diggingStates |= 1 << (dataIdx & 31);

            Fsm.Event(digEvent);
        }

        Finish();
    }
}
