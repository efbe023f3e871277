/*
 * Builds a service path from the sessionId, taixiu and time held in the shared history, then hands
 * off to the base class. On a successful result, it passes every bet entry to infiniteList and
 * shows the total bet per side. The result label takes its text from resultDice and its color from
 * the side that text gives. The success event fires after all labels are set.
 */
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class TXWSSessionDetail : TXWSBase
{
	[RequiredField]
	public InfiniteTXListSessionDetail infiniteList;

	[RequiredField]
	public UILabel lbResult;

	[RequiredField]
	public UILabel lbSessionDetail;

	[RequiredField]
	public UILabel lbTotalTai;

	[RequiredField]
	public UILabel lbTotalXiu;

	public Color taiColor;

	public Color xiuColor;

	[RequiredField]
	public FsmEventTarget successTarget;

	[RequiredField]
	public FsmEvent successEvent;

	public override void OnEnter()
	{
		service = "TaiXiuSessionDetail/" + TXActionBase.taixiuResultHistory.sessionId + "/" + TXActionBase.taixiuResultHistory.taixiu + "/" + TXActionBase.taixiuResultHistory.time;

		base.OnEnter();
	}

	protected override void ProcessIOError(string error)
	{

	}

	protected override void ProcessErrorResult(int code, string message)
	{

	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		IList data = result["detail"] as IList;
		ArrayList dataDays = new ArrayList();

		// Totals are long, so a sum of many int-sized bets can exceed int range; each bet is added
		// to the side named by its Bet text.
		long totalTai = 0;
		long totalXiu = 0;

		foreach (object obj in data)
		{
			IDictionary day = obj as IDictionary;
			TXSessionDetailItem item = new TXSessionDetailItem
			{
				Time = GameState.GetTime(day["betAt"].ToString()).ToString(),
				Name = day["displayName"].ToString(),
				Bet = bool.Parse(day["tai"].ToString()) ? "TÀI" : "XỈU",
				StarBet = GameState.FormatLong(int.Parse(day["bet"].ToString())),
				Refund = GameState.FormatLong(int.Parse(day["refund"].ToString()))
			};

			dataDays.Add(item);

			if (item.Bet == "TÀI")
			{
				totalTai += int.Parse(day["bet"].ToString());
			}
			else
			{
				totalXiu += int.Parse(day["bet"].ToString());
			}
		}

		infiniteList.Init(dataDays);


        // Only a 10-character resultDice is parsed, using its first two characters as a number.
        // For example, a text starting with "14" gives 14, which is 11 or more, so the label turns
        // taiColor; any other length falls back to xiuColor.
        if (TXActionBase.taixiuResultHistory.resultDice.Length == 10)
        {
            if (int.Parse(TXActionBase.taixiuResultHistory.resultDice.Remove(2)) >= 11)
            {
                lbResult.color = taiColor;
            }
            else
            {
                lbResult.color = xiuColor;
            }
        }
        else
        {
            lbResult.color = xiuColor;
        }
        lbResult.text		    = TXActionBase.taixiuResultHistory.resultDice;
		lbSessionDetail.text	= TXActionBase.taixiuResultHistory.sessionDetail;

		lbTotalTai.text = "Tổng tài " + GameState.FormatLong(totalTai);

		lbTotalXiu.text = "Tổng xỉu " + GameState.FormatLong(totalXiu);

		Fsm.Event(successTarget, successEvent);
	}
}
