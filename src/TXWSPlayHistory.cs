/*
 * Fills the player's play-history list from the TaiXiuUserHistory response, keyed by the user's
 * token. Each entry becomes one PlayHistoryItem with its round id, start time, chosen side, stake,
 * refund, dice result and win formatted as text. The items are passed to infiniteList.Init, and
 * then successEvent fires; error overrides do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class TXWSPlayHistory : TXWSBase
{
    #region Inspector data
    [RequiredField]
    public InfiniteListPlayHistory infiniteList;

    [RequiredField]
    public HutongGames.PlayMaker.FsmEventTarget successTarget;
    [RequiredField]
    public HutongGames.PlayMaker.FsmEvent successEvent;
    #endregion

    public override void OnEnter()
    {
        service = "TaiXiuUserHistory/" + gameState.userInfo.token;
        base.OnEnter();
    }

    protected override void ProcessIOError(string error)
    {
    }

    protected override void ProcessErrorResult(int code, string message)
    {
    }

    protected override void ProcessSuccessResult(System.Collections.IDictionary result)
    {
        IList lists = result["list"] as IList;
        ArrayList items = new ArrayList();

        foreach (object o in lists)
        {
            IDictionary one = o as IDictionary;

            int dice1 = int.Parse(one["dice1"].ToString());
            int dice2 = int.Parse(one["dice2"].ToString());
            int dice3 = int.Parse(one["dice3"].ToString());
            // For example, dice of 3, 5 and 6 give 14, and Result reads "14 (3-5-6)".
            int totalDice = dice1 + dice2 + dice3;

            PlayHistoryItem item = new PlayHistoryItem()
            {
                Id = "#" + one["taiXiuId"],
                Time = GameState.GetTime(one["start"].ToString()).ToString(),
                Bet = bool.Parse(one["tai"].ToString()) == true ? "TÀI" : "XỈU",
                StarBet = GameState.FormatLong(int.Parse(one["bet"].ToString())),
                Refund = GameState.FormatLong(int.Parse(one["refund"].ToString())),
                Result = totalDice + " (" + dice1 + "-" + dice2 + "-" + dice3 + ")",
                Win = GameState.FormatLong(int.Parse(one["win"].ToString())),
                TotalDice = totalDice
            };
            items.Add(item);
        }

        infiniteList.Init(items);
        Fsm.Event(successTarget, successEvent);
    }
}
