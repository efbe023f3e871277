/*
 * Applies the player's refund from the TaiXiuUserRefund service, keyed by the user's token. It
 * stores the new chip balance, animates the chip label and logs the refund when one is given,
 * lowers the shared stake in TXActionBase.taixiuBet, and shows the new stake on the chosen side's
 * label before firing successEvent. Errors go to DeltaDNAManager only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class TXWSRefund : TXWSBase
{
    #region Inspector data
    [RequiredField]
    public HutongGames.PlayMaker.FsmGameObject errorFsm;
    [RequiredField]
    public HutongGames.PlayMaker.FsmEventTarget successTarget;
    [RequiredField]
    public HutongGames.PlayMaker.FsmEvent successEvent;
    [RequiredField]
    public UILabelIncrement lbChip;
    [RequiredField]
    public UILabel lbLog;

    [RequiredField]
    public UILabel lbPlayerBetTai;
    [RequiredField]
    public UILabel lbPlayerBetXiu;
    #endregion

    public override void OnEnter()
    {
        service = "TaiXiuUserRefund/" + gameState.userInfo.token;
        base.OnEnter();
    }

    protected override void ProcessIOError(string error)
    {
        DeltaDNAManager.TXErrorEncountered(999, error, DeltaDNAManager.TXErrorAction.REFUND);
    }

    protected override void ProcessErrorResult(int code, string message)
    {
        DeltaDNAManager.TXErrorEncountered(code, message, DeltaDNAManager.TXErrorAction.REFUND);
    }

    protected override void ProcessSuccessResult(System.Collections.IDictionary result)
    {
        // Chips
        gameState.userInfo.chips = long.Parse(result["chips"].ToString());

        // Refund
        int refund = int.Parse(result["refund"].ToString());
        // A zero refund skips the tween and the log, but the subtraction below still runs and
        // leaves the stake unchanged.
        if(refund != 0)
        {
            lbChip.TweenValue(gameState.userInfo.chips);
            lbLog.text = "Hoàn trả " + GameState.FormatLong(refund) + " Sao";
            TXActionBase.taixiuLog.AddLog(lbLog.text);
        }

        // The stake shrinks by the refund: a bet of 500 with 200 refunded shows 300 on the chosen
        // side's label.
        TXActionBase.taixiuBet.chip -= refund;
        // Option 1 updates the tai label and option 0 updates the xiu label; any other value
        // updates neither.
        if (TXActionBase.taixiuBet.option == 1)
        {
            lbPlayerBetTai.text = GameState.FormatLong(TXActionBase.taixiuBet.chip);
        }
        else if (TXActionBase.taixiuBet.option == 0)
        {
            lbPlayerBetXiu.text = GameState.FormatLong(TXActionBase.taixiuBet.chip);
        }

        Fsm.Event(successTarget, successEvent);
    }
}
