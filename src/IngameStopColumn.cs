/*
 * Raises the shared needStop flag for columnId, so the matching IngameSpinColumn stops on the spin
 * result. columnId must be 0 to 4.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameStopColumn : IngameSpinBase
{
    [RequiredField]
    public FsmInt columnId;

    public override void OnEnter ()
    {
        base.OnEnter();

        needStop[columnId.Value] = true;
        Finish();
	}
}
