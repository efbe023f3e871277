/*
 * PlayMaker action that calls the web service named in OnEnter. On success it copies the round ID
 * and remaining time into the shared TXActionBase.taiXiuInfo, then updates the time and title
 * labels, the two bet counters and the result background for the reported stage before firing the
 * success event. The stored stage lets later calls tell a stage change apart from a repeat poll of
 * the same stage.
 */
using HutongGames.PlayMaker;
using System.Collections.Generic;

public class LobbyTXWSGameInfo : TXWSBase
{
    [RequiredField]
    public FsmEventTarget successTarget = null;
    [RequiredField]
    public FsmEvent successEvent;

    public UILabel lbTime;
    public UILabel lbTitle;
    public UILabelIncrement betTai;
    public UILabelIncrement betXiu;
    public UISprite spriteBgResult;

    private string _spriteGreen = "TX_GLOW_GREEN";
    private string _spriteRed = "TX_GLOW_RED";

    #region implemented abstract members of TXWSBase

    public override void OnEnter()
    {
        // Set before base.OnEnter so the name is in place when the base runs.
        service = "TaiXiuGameInfo";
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
        // int.Parse throws if either value is missing or not an integer.
        TXActionBase.taiXiuInfo.taixiuId = int.Parse(result["taiXiuId"].ToString());
        TXActionBase.taiXiuInfo.remaining = int.Parse(result["remaining"].ToString());
        // A negative remaining time puts the panel in a fixed state with no timer and zero bets.
        // This branch also calls Finish and skips stage handling, so the stored stage is left
        // unchanged.
        if (TXActionBase.taiXiuInfo.remaining < 0)
        {
            lbTitle.text = "Đang Bảo Trì";
            lbTime.text = string.Empty;
            betTai.SetValue(0);
            betXiu.SetValue(0);
            Fsm.Event(successTarget, successEvent);
            Finish();
            return;
        }

        lbTime.text = TXActionBase.taiXiuInfo.remaining.ToString();
        switch (result["stage"].ToString())
        {
            case "BET":
                // On entering BET from another stage, the totals jump straight to the new values.
                // On repeat polls within BET, they animate via TweenValue.
                if (TXActionBase.taiXiuInfo.stage != result["stage"].ToString())
                {
                    //show tien
                    if (result["detail"] != null)
                    {
                        var detail = result["detail"] as System.Collections.IDictionary;
                        betTai.SetValue(int.Parse(detail["tai"].ToString()));
                        betXiu.SetValue(int.Parse(detail["xiu"].ToString()));
                    }
                }
                else
                {
                    if (result["detail"] != null)
                    {
                        var detail = result["detail"] as System.Collections.IDictionary;
                        betTai.TweenValue(int.Parse(detail["tai"].ToString()));
                        betXiu.TweenValue(int.Parse(detail["xiu"].ToString()));
                    }
                }
                lbTitle.text = "ĐẶT CƯỢC";
                spriteBgResult.spriteName = _spriteGreen;
                // Stored after the comparison above, so the next poll sees this stage as the
                // current one.
                TXActionBase.taiXiuInfo.stage = result["stage"].ToString();
                break;
            case "BAL":
                // BAL, PAY and FIN update the totals only on the first poll of the stage. Repeat
                // polls leave the counters alone.
                if (TXActionBase.taiXiuInfo.stage != result["stage"].ToString())
                {
                    if (result["detail"] != null)
                    {
                        var detail = result["detail"] as System.Collections.IDictionary;
                        betTai.SetValue(int.Parse(detail["tai"].ToString()));
                        betXiu.SetValue(int.Parse(detail["xiu"].ToString()));
                    }
                }
                lbTitle.text = "CÂN KÈO";
                spriteBgResult.spriteName = _spriteGreen;
                TXActionBase.taiXiuInfo.stage = result["stage"].ToString();
                break;
            case "PAY":
                if (TXActionBase.taiXiuInfo.stage != result["stage"].ToString())
                {
                    if (result["detail"] != null)
                    {
                        var detail = result["detail"] as System.Collections.IDictionary;
                        betTai.SetValue(int.Parse(detail["tai"].ToString()));
                        betXiu.SetValue(int.Parse(detail["xiu"].ToString()));
                    }
                }
                lbTitle.text = "KẾT QUẢ";
                // PAY and FIN use the red background; BET and BAL use the green one.
                spriteBgResult.spriteName = _spriteRed;
                TXActionBase.taiXiuInfo.stage = result["stage"].ToString();
                break;
            case "FIN":
                if (TXActionBase.taiXiuInfo.stage != result["stage"].ToString())
                {
                    if (result["detail"] != null)
                    {
                        var detail = result["detail"] as System.Collections.IDictionary;
                        betTai.SetValue(int.Parse(detail["tai"].ToString()));
                        betXiu.SetValue(int.Parse(detail["xiu"].ToString()));
                    }
                }
                lbTitle.text = "PHIÊN TIẾP THEO";
                spriteBgResult.spriteName = _spriteRed;
                TXActionBase.taiXiuInfo.stage = result["stage"].ToString();
                break;
        }
        // An unrecognised stage changes nothing but the time label and still reaches this event,
        // without updating the stored stage.
        Fsm.Event(successTarget, successEvent);
    }

    #endregion
}
