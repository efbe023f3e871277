/*
 * Sends a celebration event to effectTarget based on the spin result. A jackpot is checked first.
 * Otherwise the big-win event is sent when win chips reach 80 times the room bet, matching
 * IngamePlayEffect. Ordinary wins send nothing.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class IngameRequestEffect : ActionBase
{
    [RequiredField]
    public FsmEventTarget effectTarget;
    
    [RequiredField]
    public FsmEvent bigWinEvent;

    [RequiredField]
    public FsmEvent winJackpotEvent;

    public override void OnEnter()
    {
        base.OnEnter();

        if (gameState.spinResult.isWinJackpot)
        {
            Fsm.Event(effectTarget, winJackpotEvent);
        }
        else if (gameState.spinResult.winChips >= 80 * gameState.roomInfo[gameState.roomId].bet)
        {
            Fsm.Event(effectTarget, bigWinEvent);
        }

        Finish();
    }
}
