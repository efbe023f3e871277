/*
 * Fires IsTrue when gameState.enableIAP is set and IsFalse otherwise, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SLKCheckEnableIAP : ActionBase
{
    [ActionSection("Kết quả")]
    [RequiredField]
    public FsmEvent IsTrue;
    [RequiredField]
    public FsmEvent IsFalse;
    
    public override void OnEnter()
    {
		base.OnEnter ();
		
		Fsm.Event(gameState.enableIAP?IsTrue:IsFalse);

		Finish();
    }
}
