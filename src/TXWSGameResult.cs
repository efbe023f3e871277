/*
 * Handles the player's round result from the TaiXiuUserResult service, keyed by the user's token.
 * It stores the new chip balance and win amount in the shared state, reports them with the round
 * id and chosen side to DeltaDNAManager, then fires successEvent. Errors are only reported to
 * DeltaDNAManager, and no FSM event follows them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class TXWSGameResult : TXWSBase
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
    #endregion

    public override void OnEnter()
    {
        service = "TaiXiuUserResult/" + gameState.userInfo.token;
        base.OnEnter();
    }

    protected override void ProcessIOError(string error)
    {
        // IO failures are reported with the fixed code 999 alongside the error text.
        DeltaDNAManager.TXErrorEncountered(999, error, DeltaDNAManager.TXErrorAction.RESULT);
    }

    protected override void ProcessErrorResult(int code, string message)
    {
        DeltaDNAManager.TXErrorEncountered(code, message, DeltaDNAManager.TXErrorAction.RESULT);
    }

    protected override void ProcessSuccessResult(System.Collections.IDictionary result)
    {
        // Chips
        gameState.userInfo.chips = long.Parse(result["chips"].ToString());

        // Win
        int win = int.Parse(result["win"].ToString());
        TXActionBase.taixiuResult.winChip = win;

        // Any option value other than 1 is reported as XIU.
        string selection = TXActionBase.taixiuBet.option == 1 ? "TAI" : "XIU";

        DeltaDNAManager.TXPlayerReceiveResult(TXActionBase.taiXiuInfo.taixiuId, TXActionBase.taixiuResult.winChip, gameState.userInfo.accountName, gameState.userInfo.chips, selection);

        Fsm.Event(successTarget, successEvent);
    }
}
