/*
 * Decides what follows a spin. If bonus data is present, it flags the gold digging game as running
 * and broadcasts a sub-screen request carrying the bonus screen name. Otherwise, in auto spin, it
 * either sends the next spin event or stops auto spin with a notice.
 */
using System;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

/*
 * CHECK SPIN RESULT
 */

public class IngameCheckSpinResult12 : ActionBase
{   
    [RequiredField]
    public FsmEventTarget spinTarget;

    [RequiredField]
    public FsmEvent spinEvent;

    [RequiredField]
    public FsmString bonusGameScreen = "12 BonusGame - Gold Digging";

    public override void OnEnter()
    {
        base.OnEnter();

        if (gameState.spinResult.bonusGameInfo != null)
        {
            GolddiggingActionBase.isRunning = true;
            Fsm.EventData.StringData = bonusGameScreen.Value;
            base.Fsm.BroadcastEvent("MACHINE / Create Sub-Screen", false);
        }
        else
        {
            if (gameState.isAutoSpin)
            {
                // The cost is bet per line times the number of selected lines. For example, bet
                // 100 on 15 lines needs 1500 chips.
                if (gameState.userInfo.chips < gameState.roomInfo[gameState.roomId].bet * gameState.betLines.Count)
                {
                    MessageBox.ShowNotification("Bạn không có đủ sao để quay. Hãy nạp thêm sao để chơi game.");
                    // Auto spin is switched off so no further spins fire until the player restarts
                    // it.
                    gameState.isAutoSpin = false;
                    base.Finish();
                }
                else
                {
                    base.Fsm.Event(spinTarget, spinEvent);
                }
            }
            else
            {
                base.Finish();
            }
        }
    }
}
