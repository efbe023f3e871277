/*
 * Turns one round-state response into the tài xỉu table display. The round id, countdown, dice and
 * player counts are written into the shared TXActionBase.taiXiuInfo and taixiuResult. The
 * response's stage (BET, BAL, PAY or FIN) then picks which labels, fill bars, balance pieces, dice
 * textures, sounds and PlayMaker broadcasts to update. taiXiuInfo.stage keeps the last stage
 * handled, so each stage's one-time setup runs only on the first response of that stage, and later
 * responses mostly refresh bet totals. A negative countdown shows objMaintain and fires failEvent;
 * every other response ends in successEvent.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

public class TXWSGameInfo : TXWSBase
{
    #region Inspector data
    [RequiredField]
    public HutongGames.PlayMaker.FsmEventTarget successTarget;
    [RequiredField]
    public HutongGames.PlayMaker.FsmEvent successEvent;
    [RequiredField]
    public HutongGames.PlayMaker.FsmEvent failEvent;

    [RequiredField]
    public GameObject objMaintain;

    public UILabel lbTime;
    public UILabel lbTitle;
    public UILabel lbSession;
    public UILabel lbLog;
    public UILabel userBetTai;
    public UILabel userBetXiu;
    public UILabel betTai;
    public UILabel betXiu;
    public Animator animResult;
    public Animator animTaiGlow;
    public Animator animXiuGlow;
    public UISprite spriteBgResult;
    public UILabel lbResult;
    public UISpriteFillIncrement spriteTAI;
    public UISpriteFillIncrement spriteXIU;
    public Transform transBalTAIL;
    public Transform transBalTAIR;
    public Transform transBalXIUL;
    public Transform transBalXIUR;
    public Animator animBal;
    public Animator animCan;
    public Animator animDice;
    public GameObject animCanDown;
    public Material matDice1;
    public Material matDice2;
    public Material matDice3;
    /// <summary>
    /// At least six textures are needed, since index 5 is read whenever dice2 shows 1.
    /// </summary>
    public Texture2D[] textureDices;
    public UISprite spriteTime;
    public Color betColor;
    public Color balColor;
    public Color payColor;
    public Color finColor;
    /// <summary>
    /// Result background sprite names: the first is used for dice totals of 11 or more, the second
    /// for totals of 10 or less.
    /// </summary>
    private string _spriteTaiResult = "show_point_blue";
    private string _spriteXiuResult = "show_point_yelllow";
    /// <summary>
    /// Holds the source of the last clip started; each PlaySound call overwrites it.
    /// </summary>
    private AudioSource _audioSource;
    public AudioClip tictocClip;
    public AudioClip shakeClip;
    public AudioClip newgameClip;
    public AudioClip timeOutClip;
    public AudioClip timeOutBetClip;
    #endregion

    public override void OnEnter()
    {
        // The service name is assigned before base.OnEnter so that the base step works with this
        // endpoint.
        service = "TaiXiuGameInfo";
        base.OnEnter();
    }

    /// <summary>
    /// Empty: an IO error changes no state and fires neither failEvent nor successEvent here.
    /// </summary>
    protected override void ProcessIOError(string error)
    {
    }

    /// <summary>
    /// Empty as well, so a server error result sends no event from this action.
    /// </summary>
    protected override void ProcessErrorResult(int code, string message)
    {
    }

    protected override void ProcessSuccessResult(System.Collections.IDictionary result)
    {
        // Info
        TXActionBase.taiXiuInfo.taixiuId = int.Parse(result["taiXiuId"].ToString());
        TXActionBase.taiXiuInfo.remaining = int.Parse(result["remaining"].ToString());
        // The label is written before the negative check, so a maintenance response also shows its
        // negative countdown.
        lbTime.text = TXActionBase.taiXiuInfo.remaining.ToString();

        // With no detail the dice and user counts keep last round's values, and the stage cases
        // below read the cached bet totals, with no refunds.
        System.Collections.IDictionary resultDetail = result["detail"] as System.Collections.IDictionary;
        if (resultDetail != null)
        {
            // Result Dice
            TXActionBase.taixiuResult.dice1 = int.Parse(resultDetail["dice1"].ToString());
            TXActionBase.taixiuResult.dice2 = int.Parse(resultDetail["dice2"].ToString());
            TXActionBase.taixiuResult.dice3 = int.Parse(resultDetail["dice3"].ToString());
            // For example, dice of 2, 4 and 5 give 11, which later counts as the tai side.
            TXActionBase.taixiuResult.totalDice = TXActionBase.taixiuResult.dice1 + TXActionBase.taixiuResult.dice2 + TXActionBase.taixiuResult.dice3;

            // User Bet Tai Xiu
            TXActionBase.taixiuResult.userBetTai = int.Parse(resultDetail["taiUsers"].ToString());
            TXActionBase.taixiuResult.userBetXiu = int.Parse(resultDetail["xiuUsers"].ToString());
            userBetTai.text = GameState.FormatLong(TXActionBase.taixiuResult.userBetTai);
            userBetXiu.text = GameState.FormatLong(TXActionBase.taixiuResult.userBetXiu);
        }
        else
        {
            userBetTai.text = "0";
            userBetXiu.text = "0";
            betTai.text = string.Empty;
            betXiu.text = string.Empty;
            resultDetail = new Hashtable { { "tai", TXActionBase.taixiuResult.totalBetTai }, { "xiu", TXActionBase.taixiuResult.totalBetXiu }, { "taiRefund", 0 }, { "xiuRefund", 0 } };
        }

        // Bet Tai Xiu
        betTai.text = GameState.FormatLong(TXActionBase.taixiuResult.totalBetTai);
        betXiu.text = GameState.FormatLong(TXActionBase.taixiuResult.totalBetXiu);
        // A negative countdown activates objMaintain, fires failEvent and finishes the action; the
        // stage is not read and successEvent is not sent.
        if (TXActionBase.taiXiuInfo.remaining < 0)
        {
            objMaintain.SetActive(true);
            Fsm.Event(failEvent);
            Finish();
        }
        else
        {
            // A stage value that matches no case leaves taiXiuInfo.stage unchanged and still
            // reaches successEvent.
            string _stage = result["stage"].ToString();
            switch (_stage)
            {
                case "BET":
                    // Runs once per round, on the first BET response after any other stage. It
                    // hides the dice, cup, result, glow and balance objects left from the last
                    // round and sends the round-start broadcasts.
                    if (TXActionBase.taiXiuInfo.stage != "BET")
                    {
                        // The new-game clip plays only when remaining is 59 or more, so a BET
                        // stage first seen later in its countdown starts silently.
                        if (TXActionBase.taiXiuInfo.remaining >= 59)
                        {
                            _audioSource = NGUITools.PlaySound(newgameClip);
                        }
                        PlayMakerFSM.BroadcastEvent("TX / Get Dot Result History");

                        animDice.gameObject.SetActive(false);
                        animCan.gameObject.SetActive(false);
                        PlayMakerFSM.BroadcastEvent("TX / Reset CanDown");
                        animCanDown.SetActive(false);
                        animResult.gameObject.SetActive(false);
                        animTaiGlow.gameObject.SetActive(false);
                        animXiuGlow.gameObject.SetActive(false);

                        transBalXIUL.gameObject.SetActive(false);
                        transBalXIUR.gameObject.SetActive(false);
                        transBalTAIL.gameObject.SetActive(false);
                        transBalTAIR.gameObject.SetActive(false);

                        // Scale is reset along with visibility, so whatever scale the balance
                        // pieces were left at in the previous round does not carry over.
                        transBalTAIL.localScale = Vector3.one;
                        transBalTAIR.localScale = Vector3.one;
                        transBalXIUL.localScale = Vector3.one;
                        transBalXIUR.localScale = Vector3.one;

                        PlayMakerFSM.BroadcastEvent("TX / Bet Init");
                        PlayMakerFSM.BroadcastEvent("TX / Enable");

                        spriteTime.color = betColor;
                        lbTitle.text = "ĐẶT CƯỢC";
                        lbSession.text = "#" + TXActionBase.taiXiuInfo.taixiuId;

                        lbLog.text = "==== BẮT ĐẦU PHIÊN #" + TXActionBase.taiXiuInfo.taixiuId + " ====";
                        TXActionBase.taixiuLog.AddLog(lbLog.text);
                    }

                    // This runs on every BET response, so the fill bars follow the live totals.
                    TXActionBase.taixiuResult.totalBetTai = int.Parse(resultDetail["tai"].ToString());
                    TXActionBase.taixiuResult.totalBetXiu = int.Parse(resultDetail["xiu"].ToString());

                    // If both totals are zero, each share would be 0/0, so both bars are set to
                    // half instead.
                    if (TXActionBase.taixiuResult.totalBetTai == 0 && TXActionBase.taixiuResult.totalBetXiu == 0)
                    {
                        spriteTAI.SetValue(0.5f);
                        spriteXIU.SetValue(0.5f);
                    }
                    else
                    {
                        // Each bar gets its side's share: tai 300 and xiu 100 tween to 0.75 and
                        // 0.25.
                        spriteTAI.TweenValue((float)TXActionBase.taixiuResult.totalBetTai / (float)(TXActionBase.taixiuResult.totalBetTai + TXActionBase.taixiuResult.totalBetXiu));
                        spriteXIU.TweenValue((float)TXActionBase.taixiuResult.totalBetXiu / (float)(TXActionBase.taixiuResult.totalBetTai + TXActionBase.taixiuResult.totalBetXiu));
                    }

                    TXActionBase.taiXiuInfo.stage = "BET";
                    break;
                case "BAL":
                    // BAL totals are net of refunds; for example, tai 300 with taiRefund 200
                    // stores 100.
                    TXActionBase.taixiuResult.totalBetTai = int.Parse(resultDetail["tai"].ToString()) - int.Parse(resultDetail["taiRefund"].ToString());
                    TXActionBase.taixiuResult.totalBetXiu = int.Parse(resultDetail["xiu"].ToString()) - int.Parse(resultDetail["xiuRefund"].ToString());

                    if (TXActionBase.taiXiuInfo.stage != "BAL")
                    {
                        // Sounds play only when remaining is 4 or more. The time-out-with-bet clip
                        // is chosen when taixiuBet.chip is positive, and tictoc starts right after
                        // it, so _audioSource ends up holding tictoc's source.
                        if (TXActionBase.taiXiuInfo.remaining >= 4)
                        {
                            if (TXActionBase.taixiuBet.chip > 0)
                            {
                                _audioSource = NGUITools.PlaySound(timeOutBetClip);
                            }
                            else
                            {
                                _audioSource = NGUITools.PlaySound(timeOutClip);
                            }
                            _audioSource = NGUITools.PlaySound(tictocClip);
                        }

                        // The broadcast sits inside the stage-change check, so it goes out once
                        // per BAL stage and not on every BAL response.
                        PlayMakerFSM.BroadcastEvent("TX / WSRefund");

                        animResult.gameObject.SetActive(false);
                        animDice.gameObject.SetActive(false);
                        animCan.gameObject.SetActive(false);
                        animTaiGlow.gameObject.SetActive(false);
                        animXiuGlow.gameObject.SetActive(false);

                        // Shares use raw bets before refunds; if both are zero each share is 0/0 and
                        // both are set to half, as in BET, so as in any tie the xiu balance pieces show.
                        float taiPercent = (float)int.Parse(resultDetail["tai"].ToString()) / (float)(int.Parse(resultDetail["tai"].ToString()) + int.Parse(resultDetail["xiu"].ToString()));
                        float xiuPercent = (float)int.Parse(resultDetail["xiu"].ToString()) / (float)(int.Parse(resultDetail["tai"].ToString()) + int.Parse(resultDetail["xiu"].ToString()));
                        if (float.IsNaN(taiPercent)) taiPercent = xiuPercent = 0.5f;
                        // For example, raw tai 300 and xiu 100 give shares of 0.75 and 0.25, so
                        // the tai pair of balance pieces is shown.
                        if (taiPercent > xiuPercent)
                        {
                            transBalXIUL.gameObject.SetActive(false);
                            transBalXIUR.gameObject.SetActive(false);
                            transBalTAIL.gameObject.SetActive(true);
                            transBalTAIR.gameObject.SetActive(true);
                        }
                        else
                        {
                            transBalXIUL.gameObject.SetActive(true);
                            transBalXIUR.gameObject.SetActive(true);
                            transBalTAIL.gameObject.SetActive(false);
                            transBalTAIR.gameObject.SetActive(false);
                        }

                        // Both bars take the smaller share, 0.25 in the example above, so they
                        // show the same value.
                        spriteTAI.SetValue(Mathf.Min(taiPercent, xiuPercent));
                        spriteXIU.SetValue(Mathf.Min(taiPercent, xiuPercent));

                        animBal.Play("TXBalance");
                        PlayMakerFSM.BroadcastEvent("TX / Disable");

                        spriteTime.color = balColor;
                        lbTitle.text = "CÂN KÈO";
                        lbSession.text = "#" + TXActionBase.taiXiuInfo.taixiuId;

                        lbLog.text = "CÂN KÈO VÀ HOÀN TIỀN";
                        TXActionBase.taixiuLog.AddLog(lbLog.text);
                    }

                    TXActionBase.taiXiuInfo.stage = "BAL";
                    break;
                case "PAY":
                    // As in BAL, the PAY and FIN totals are net of refunds.
                    TXActionBase.taixiuResult.totalBetTai = int.Parse(resultDetail["tai"].ToString()) - int.Parse(resultDetail["taiRefund"].ToString());
                    TXActionBase.taixiuResult.totalBetXiu = int.Parse(resultDetail["xiu"].ToString()) - int.Parse(resultDetail["xiuRefund"].ToString());

                    // The colour, title and session label are set on every PAY response, not only
                    // on the first.
                    spriteTime.color = payColor;
                    lbTitle.text = "KẾT QUẢ";
                    lbSession.text = "#" + TXActionBase.taiXiuInfo.taixiuId;

                    // PAY setup waits until remaining is 14 or less. Until then the stage is not
                    // set to PAY, so each PAY response checks again; once the setup has run, the
                    // stage update at the end of the block stops repeats.
                    if (TXActionBase.taiXiuInfo.stage != "PAY" && TXActionBase.taiXiuInfo.remaining <= 14)
                    {
                        transBalXIUL.gameObject.SetActive(false);
                        transBalXIUR.gameObject.SetActive(false);
                        transBalTAIL.gameObject.SetActive(false);
                        transBalTAIR.gameObject.SetActive(false);

                        PlayMakerFSM.BroadcastEvent("TX / Disable");
                        PlayMakerFSM.BroadcastEvent("TX / WSResult");

                        // dice1 and dice3 map face n to textureDices[n − 1]. dice2 uses a shifted
                        // order: face 1 takes index 5, and any other face n takes n − 2, so a
                        // dice2 of 4 reads index 2. A value that gives an index outside the array
                        // throws IndexOutOfRangeException.
                        matDice1.mainTexture = textureDices[TXActionBase.taixiuResult.dice1 - 1];
                        if (TXActionBase.taixiuResult.dice2 == 1)
                        {
                            matDice2.mainTexture = textureDices[5];
                        }
                        else
                        {
                            matDice2.mainTexture = textureDices[TXActionBase.taixiuResult.dice2 - 2];
                        }
                        matDice3.mainTexture = textureDices[TXActionBase.taixiuResult.dice3 - 1];
                        // Combined with the outer check of remaining <= 14, the shake clip plays
                        // only when remaining is exactly 14.
                        if (TXActionBase.taiXiuInfo.remaining >= 14)
                        {
                            _audioSource = NGUITools.PlaySound(shakeClip);
                        }

                        PlayMakerFSM.BroadcastEvent("TX / Anim Can");

                        lbResult.text = TXActionBase.taixiuResult.totalDice.ToString();

                        // When TXActionBase.isNan is true and taixiuBet.times is nonzero, the
                        // textures are assigned again and the background is chosen, but no win
                        // animation is broadcast. Otherwise the winning side's animation is
                        // broadcast.
                        if (TXActionBase.isNan && TXActionBase.taixiuBet.times != 0)
                        {
                            matDice1.mainTexture = textureDices[TXActionBase.taixiuResult.dice1 - 1];
                            if (TXActionBase.taixiuResult.dice2 == 1)
                            {
                                matDice2.mainTexture = textureDices[5];
                            }
                            else
                            {
                                matDice2.mainTexture = textureDices[TXActionBase.taixiuResult.dice2 - 2];
                            }
                            matDice3.mainTexture = textureDices[TXActionBase.taixiuResult.dice3 - 1];
                            if (TXActionBase.taixiuResult.totalDice >= 11)
                            {
                                spriteBgResult.spriteName = _spriteTaiResult;
                            }
                            else
                            {
                                spriteBgResult.spriteName = _spriteXiuResult;
                            }
                        }
                        else
                        {
                            // Totals of 11 or more take the tai sprite and animation; for example,
                            // 3+3+4 = 10 goes to xiu.
                            if (TXActionBase.taixiuResult.totalDice >= 11)
                            {
                                spriteBgResult.spriteName = _spriteTaiResult;
                                PlayMakerFSM.BroadcastEvent("TX / Anim Tai Win");
                            }
                            else
                            {
                                spriteBgResult.spriteName = _spriteXiuResult;
                                PlayMakerFSM.BroadcastEvent("TX / Anim Xiu Win");
                            }
                        }

                        TXActionBase.taiXiuInfo.stage = "PAY";
                    }

                    break;
                case "FIN":
                    TXActionBase.taixiuResult.totalBetTai = int.Parse(resultDetail["tai"].ToString()) - int.Parse(resultDetail["taiRefund"].ToString());
                    TXActionBase.taixiuResult.totalBetXiu = int.Parse(resultDetail["xiu"].ToString()) - int.Parse(resultDetail["xiuRefund"].ToString());

                    if (TXActionBase.taiXiuInfo.stage != "FIN")
                    {
                        // Open Can is broadcast only while animCanDown is active; the BET setup
                        // deactivates it each round.
                        if (animCanDown.activeSelf)
                        {
                            PlayMakerFSM.BroadcastEvent("TX / Open Can");
                        }

                        transBalXIUL.gameObject.SetActive(false);
                        transBalXIUR.gameObject.SetActive(false);
                        transBalTAIL.gameObject.SetActive(false);
                        transBalTAIR.gameObject.SetActive(false);

                        PlayMakerFSM.BroadcastEvent("TX / Disable");

                        spriteTime.color = payColor;
                        lbTitle.text = "PHIÊN TIẾP THEO";
                        lbSession.text = "#" + TXActionBase.taiXiuInfo.taixiuId;

                        // When animResult is inactive, the dice, total and winning side are shown
                        // directly here, using the DiceFinish animation and the Finish variants of
                        // the win broadcasts. When it is active, none of this runs.
                        if (animResult.gameObject.activeSelf == false)
                        {
                            matDice1.mainTexture = textureDices[TXActionBase.taixiuResult.dice1 - 1];
                            if (TXActionBase.taixiuResult.dice2 == 1)
                            {
                                matDice2.mainTexture = textureDices[5];
                            }
                            else
                            {
                                matDice2.mainTexture = textureDices[TXActionBase.taixiuResult.dice2 - 2];
                            }
                            matDice3.mainTexture = textureDices[TXActionBase.taixiuResult.dice3 - 1];

                            animDice.gameObject.SetActive(true);
                            animDice.Play("DiceFinish");

                            lbResult.text = TXActionBase.taixiuResult.totalDice.ToString();
                            if (TXActionBase.taixiuResult.totalDice >= 11)
                            {
                                spriteBgResult.spriteName = _spriteTaiResult;
                                PlayMakerFSM.BroadcastEvent("TX / Anim Tai Win Finish");
                            }
                            else
                            {
                                spriteBgResult.spriteName = _spriteXiuResult;
                                PlayMakerFSM.BroadcastEvent("TX / Anim Xiu Win Finish");
                            }
                        }
                    }

                    TXActionBase.taiXiuInfo.stage = "FIN";
                    break;
            }
            Fsm.Event(successTarget, successEvent);
        }
    }
}
