/*
 * Picks column ids 1 to 5 at random without repeats, writes each pick into columnId and then sends
 * finishEvent.
 */
using HutongGames.PlayMaker;
using System.Collections;
using UnityEngine;

public class IngameChooseColumn : FsmStateAction {

    [UIHint(UIHint.Variable)]
    [RequiredField]
    public FsmInt columnId;
    [RequiredField]
    public FsmEvent finishEvent;

    protected ArrayList columnIds = new ArrayList(5);

    public override void OnEnter() {
        base.OnEnter();

        if (columnIds == null) {
            columnId.Value = 0;
            columnIds = new ArrayList(5);
        } else {
            if (columnIds.Count == 0) {
                columnIds.Add(1);
                columnIds.Add(2);
                columnIds.Add(3);
                columnIds.Add(4);
                columnIds.Add(5);
            }

            int idx = UnityEngine.Random.Range(0, columnIds.Count);
            columnId.Value = (int)columnIds[idx];
            columnIds.RemoveAt(idx);

            // Emptying the list sets it to null. The next entry then writes 0 and recreates an
            // empty list, and the entry after that refills it with 1 to 5. One cycle is five
            // distinct ids followed by a 0.
            if (columnIds.Count == 0) {
                columnIds = null;
            }
        }

        Fsm.Event(finishEvent);
        Finish();
    }

}
