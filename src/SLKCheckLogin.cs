/*
 * Fires IsTrue when gameState.isLoggedIn is true and IsFalse otherwise, then finishes.
 */
using HutongGames.PlayMaker;

public class SLKCheckLogin : ActionBase
{
    [ActionSection("Kết quả")]
    [RequiredField]
    public FsmEvent IsTrue;
    [RequiredField]
    public FsmEvent IsFalse;
    
    public override void OnEnter()
    {
		base.OnEnter ();
		
		Fsm.Event(!gameState.isLoggedIn?IsFalse:IsTrue);

		Finish();
    }
}
