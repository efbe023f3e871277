/*
 * Routes by double-down progress: round 0 fires newEvent; otherwise lastWinChip above zero fires
 * oldEventWin, and zero or less fires oldEventLose.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SLKCheckDoubleDownState : ActionBase
{
    [ActionSection("Kết quả")]
    [RequiredField]
    public FsmEvent newEvent;
    [RequiredField]
    public FsmEvent oldEventWin;
    [RequiredField]
    public FsmEvent oldEventLose;
	
	public override void OnEnter ()
	{
		if (gameState.roundDoubleDown == 0)
		{
            Fsm.Event(newEvent);
        }
		else
		{
            if (gameState.lastWinChip > 0)
			{
                Fsm.Event(oldEventWin);
            }
			else
			{
                Fsm.Event(oldEventLose);
            }
		}
		
		Finish ();
	}
}
