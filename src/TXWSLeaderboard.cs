/*
 * Builds the daily leaderboard view from a ranked list response. Entries are paired into
 * two-column TXLeaderboardItem rows, handed to infiniteList.Init, and then successEvent fires.
 * Both error overrides are empty, so failures change nothing and send no event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class TXWSLeaderboard : TXWSBase
{
    #region Inspector data
    [RequiredField]
    public InfiniteTXListLeaderboard infiniteList;

    [RequiredField]
    public HutongGames.PlayMaker.FsmEventTarget successTarget;
    [RequiredField]
    public HutongGames.PlayMaker.FsmEvent successEvent;
    #endregion

    public override void OnEnter()
    {
        service = "TaiXiuDailyLeaderboard";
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
        // The loop takes two entries per row, and ranks come from list position, so the server's
        // order sets them. For 5 entries, the rows hold ranks 1–2, 3–4, and 5 with a blank second
        // column.
        for (int i = 0, len = lists.Count; i < len; i += 2)
        {
            // True whenever entry i + 1 exists, which is every row except the last row of an
            // odd-length list.
            if (i < len - 1)
            {
                System.Collections.IDictionary userInfo1 = lists[i] as System.Collections.IDictionary;
                System.Collections.IDictionary userInfo2 = lists[i + 1] as System.Collections.IDictionary;

                TXLeaderboardItem item = new TXLeaderboardItem()
                {
                    Id = (i + 1).ToString(),
                    Name = userInfo1["displayName"].ToString(),
                    Bet = GameState.FormatLong(long.Parse(userInfo1["totalBet"].ToString())),

                    Id2 = (i + 2).ToString(),
                    Name2 = userInfo2["displayName"].ToString(),
                    Bet2 = GameState.FormatLong(long.Parse(userInfo2["totalBet"].ToString())),
                };
                items.Add(item);
            }
            else
            {
                System.Collections.IDictionary userInfo = lists[i] as System.Collections.IDictionary;

                TXLeaderboardItem item = new TXLeaderboardItem()
                {
                    Id = (i + 1).ToString(),
                    Name = userInfo["displayName"].ToString(),
                    Bet = GameState.FormatLong(long.Parse(userInfo["totalBet"].ToString())),

                    Id2 = string.Empty,
                    Name2 = string.Empty,
                    Bet2 = string.Empty,
                };
                items.Add(item);
            }
        }

        infiniteList.Init(items);
        Fsm.Event(successTarget, successEvent);
    }
}
