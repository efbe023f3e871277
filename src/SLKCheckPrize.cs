/*
 * Maps countWin values 1 to 4 onto Prize1 to Prize4, then finishes.
 */
using HutongGames.PlayMaker;

public class SLKCheckPrize : ActionBase
{
    [RequiredField]
    public FsmInt countWin;

    [ActionSection("Kết quả")]
    [RequiredField]
    public FsmEvent Prize1;
    [RequiredField]
    public FsmEvent Prize2;
    [RequiredField]
    public FsmEvent Prize3;
    [RequiredField]
    public FsmEvent Prize4;
    
    public override void OnEnter()
    {

        // Any other count, such as 0 or 5, fires no event, and the action just finishes.
        switch(countWin.Value)
        {
            case 1:
		        Fsm.Event(Prize1);
                break;
            case 2:
 		        Fsm.Event(Prize2);
                break;
            case 3:
 		        Fsm.Event(Prize3);
                break;
            case 4:
 		        Fsm.Event(Prize4);
                break;
        }
		Finish();
    }
}
