/*
 * Fetches one tai/xiu session summary for the signed-in user and draws it as a chart: two lines of
 * running tai and xiu bet totals across six 10-second slots, plus one marker per player bet.
 * ProcessSuccessResult fills the text labels and turns the per-slot bet lists into running totals
 * in chipsBig and chipsSmall. It then calls DrawLine, which sets bigValue, the rounded larger
 * final total that maps to the 400 px chart height. The point methods read bigValue and the same
 * arrays, so they must run after DrawLine. successEvent is sent only after a successful response
 * has been drawn.
 */
using System;
using System.Collections;
using Facebook.Unity;
using HutongGames.PlayMaker;
using UnityEngine;

public class TXWSChartGameHistory : TXWSBase
{
	/// <summary>
	/// cPixelPerSplitX and cMaxX match the 134 px column width and the last x in times (6 × 134 =
	/// 804), and cMaxY matches the 400 px height that the scaling below uses as a literal.
	/// </summary>
	private const int cSplitY = 5;
	private const int cSplitX = 8;
	private const int cPixelPerSplitY = 50;
	private const int cPixelPerSplitX = 134;
	private const int cMaxY = 400;
	private const int cMaxX = 804;
	
	[RequiredField]
	public FsmEventTarget	successTarget;
	
	[RequiredField]
	public FsmEvent		    successEvent;
	
    [RequiredField]
    public Transform objParent;

	[RequiredField]
	public GameObject	taiLinePrefab;
	
	[RequiredField]
	public GameObject	xiuLinePrefab;

	[RequiredField]
	public GameObject	taiPointPrefab;
	
	[RequiredField]
	public GameObject	xiuPointPrefab;
	
	[RequiredField]
	public UISprite		spriteCutLine;
	
	[RequiredField]
	public UILabel		lbSession;
	
	[RequiredField]
	public UILabel		lbResult;
	
	[RequiredField]
	public UILabel		lbTotalBetTai;
	
	[RequiredField]
	public UILabel		lbTotalBetXiu;
	
	[RequiredField]
	public UILabel		lbTotalBet;
	
	[RequiredField]
	public UILabel		lbTotalRefund;
	
    public Color taiColor;

    public Color xiuColor;

    /// <summary>
    /// Running totals per slot, tai side: index i holds every tai chip bet from slot 0 through slot
    /// i, so the values never decrease as long as the server's slot amounts are not negative.
    /// </summary>
    private int[] chipsBig = new int[6];
	
	private int[] chipsSmall = new int[6];
	
	/// <summary>
	/// X position of the end of each slot, set in OnEnter: slot i ends at 134 × (i + 1) px.
	/// </summary>
	private int[] times;

	/// <summary>
	/// Chart top value, set by DrawLine. A total equal to bigValue is drawn at y = 400, and both
	/// the lines and the bet markers scale by 400 / bigValue.
	/// </summary>
	private int bigValue;
	
	public override void OnEnter() 
	{
        times = new int[] {134,268,402,536,670,804};
        // The request path carries the user token and the session id held in
        // TXActionBase.taixiuResultHistory, so that id must be set before this state is entered.
        service = "TaiXiuSessionSummary/" + gameState.userInfo.token + "/" + TXActionBase.taixiuResultHistory.sessionId;
		base.OnEnter();
	}

	/// <summary>
	/// Failures are ignored here. Because successEvent is sent only from ProcessSuccessResult, the
	/// FSM gets no event when the request fails.
	/// </summary>
	protected override void ProcessIOError(string error)
	{
		
	}
	
	protected override void ProcessErrorResult(int code, string message)
	{
		
	}
	
	protected override void ProcessSuccessResult(IDictionary result)
	{
		// Bieu do :
		
		// trai :
		IList chipBigList = (IList) result["betTai"];
		int totalBetTai = 0;
		// Turns the per-slot amounts into running totals; for example, betTai [100, 50, 0, 200, 0,
		// 0] becomes chipsBig [100, 150, 150, 350, 350, 350].
		for (int i = 0; i < chipBigList.Count; i++)
		{
			totalBetTai += int.Parse(chipBigList[i].ToString());
			chipsBig[i] = totalBetTai;
		}
		
		// xiu :
		IList chipSmallList = (IList) result["betXiu"];
		int totalBetXiu = 0;
		for (int i = 0; i < chipSmallList.Count; i++)
		{
			totalBetXiu += int.Parse(chipSmallList[i].ToString());
			chipsSmall[i] = totalBetXiu;
		}
		
		// results : 
		var dice1 = int.Parse ( result[ "dice1" ].ToString() );
        var dice2 = int.Parse(result["dice2"].ToString());
        var dice3 = int.Parse(result["dice3"].ToString());


        lbResult.text = (dice1 + dice2 + dice3) + " (" + dice1 + "-" + dice2 + "-" + dice3 + ")";
        // Totals of 10 or less take xiuColor and 11 or more take taiColor; for example, 3-4-3 = 10
        // is xiu and 4-4-3 = 11 is tai.
        lbResult.color = (dice1 + dice2 + dice3) < 11 ? xiuColor : taiColor;


        lbTotalBet.text =  "Tổng đặt: " + GameState.FormatLong(totalBetTai + totalBetXiu);
		// The refund is the gap between the two sides; for example, tai 5000 and xiu 3000 give
		// 2000.
		lbTotalRefund.text = "Tổng hoàn: " + GameState.FormatLong(Mathf.Abs(totalBetTai - totalBetXiu));
		lbTotalBetTai.text = GameState.FormatLong(totalBetTai);
		lbTotalBetXiu.text = GameState.FormatLong(totalBetXiu);
		
        DateTime start = GameState.GetTime(result["start"].ToString());
		DateTime finish = GameState.GetTime(result["finish"].ToString());

		lbSession.text = "Phiên #" + TXActionBase.taixiuResultHistory.sessionId + " - " + start.ToShortDateString() + " (" + start.ToShortTimeString() + " đến " + finish.ToShortTimeString() + ")";

        // Must come before the markers are placed, because it sets bigValue, which they divide by.
        DrawLine();

        if (result["user"] != null)
        {
            IList user = (IList)result["user"];
            // Walks the user list from its last entry to its first.
            for (int i = user.Count - 1; i >= 0; i--)
            {
                IDictionary userData = user[i] as IDictionary;

                DateTime betAt = GameState.GetTime(userData["betAt"].ToString());

                Debug.Log("Timebet: " + (Facebook.Unity.Utilities.TotalSeconds(betAt) - Facebook.Unity.Utilities.TotalSeconds(start)));

                // trai :
                if (bool.Parse(userData["tai"].ToString()))
                {
                    // The first argument is the number of seconds from session start to this bet;
                    // a bet 25 s after start lands at x = 335.
                    instanceTaiPoint(Facebook.Unity.Utilities.TotalSeconds(betAt) - Facebook.Unity.Utilities.TotalSeconds(start),
                                     int.Parse(userData["bet"].ToString()),
                                     userData["displayName"].ToString(),
                                     betAt.ToShortTimeString(),
                                     int.Parse(userData["refund"].ToString()));
                }
                else
                {
                    instanceXiuPoint(Facebook.Unity.Utilities.TotalSeconds(betAt) - Facebook.Unity.Utilities.TotalSeconds(start),
                                    int.Parse(userData["bet"].ToString()),
                                    userData["displayName"].ToString(),
                                    betAt.ToShortTimeString(),
                                    int.Parse(userData["refund"].ToString()));
                }
            }
        }


        Fsm.Event(successTarget, successEvent);
	}


    private void DrawLine()
    {
        bool isTaiWin = false;
        
        // On equal totals the xiu branch runs, so isTaiWin is false and the cut line is drawn from
        // the tai line's end.
        if (chipsBig[5] > chipsSmall[5])
        {
            bigValue = chipsBig[5];
            isTaiWin = true;
        }
        else
        {
            bigValue = chipsSmall[5];
            isTaiWin = false;
        }

        // Rounds the top value up to a round figure so the larger line ends a little below the 400
        // px top; for example, 12345 becomes 13000.
        bigValue = roundInt(bigValue);

        // draw xiu :
        float lastX = 0;
        float lastY = 0;
        for (int i = 0; i < chipsSmall.Length; i++)
        {
            GameObject line = (GameObject)MonoBehaviour.Instantiate(xiuLinePrefab);
            line.transform.SetParent(objParent, true);
            line.transform.localScale = Vector3.one;

            // Each segment starts where the previous one ended; the first one starts at the
            // origin.
            line.transform.localPosition = new Vector3(lastX, lastY);

            // Scales the total to chart pixels; with bigValue 13000, a total of 12345 sits at
            // about 379.8 px.
            float newY = chipsSmall[i] * (400 / (float)bigValue);

            lastX = times[i];

            var height = 0f;

            if (i == (chipsSmall.Length - 1))
            {
                // The segment length is the hypotenuse over the fixed 134 px step; a rise of 100
                // px gives √(100² + 134²) ≈ 167.2 px.
                height = Mathf.Sqrt((newY - lastY) * (newY - lastY) + (134 * 134));

                // Puts the xiu total label level with the end of the xiu line, 2 px above it.
                lbTotalBetXiu.transform.localPosition = new Vector3(lbTotalBetXiu.transform.localPosition.x, newY + 2);

                if (isTaiWin == true)
                {
                    // The cut line covers the gap between the two line ends; for example, tai
                    // ending at 400 px and xiu at 200 px gives a 200 px sprite that starts at the
                    // xiu end.
                    var xiuRedY = (chipsBig[i] - chipsSmall[i]) * (400 / (float)bigValue);

                    spriteCutLine.transform.localPosition = new Vector3(0, newY);
                    spriteCutLine.height = Mathf.RoundToInt(xiuRedY);
                }
            }
            else
            {
                height = Mathf.Sqrt((newY - lastY) * (newY - lastY) + (134 * 134));
            }
            
            line.GetComponent<UISprite>().width = Mathf.RoundToInt(height);

            // Tilts the sprite by asin(rise / length); a 100 px rise over 167.2 px gives about
            // 36.7°. The sprite's width stretches along that slope.
            line.transform.localEulerAngles = new Vector3(0, 0, Mathf.Asin((newY - lastY) / height) * Mathf.Rad2Deg);

            lastY = newY;
        }

        lastX = 0;
        lastY = 0;
        for (int i = 0; i < chipsBig.Length; i++)
        {
            GameObject line = (GameObject)MonoBehaviour.Instantiate(taiLinePrefab);
            line.transform.SetParent(objParent, true);

            line.transform.localPosition = new Vector3(lastX, lastY);
            line.transform.localScale = Vector3.one;

            float newY = chipsBig[i] * (400 / (float)bigValue);

            lastX = times[i];

            var height = 0f;

            if (i == (chipsBig.Length - 1))
            {
                height = Mathf.Sqrt((newY - lastY) * (newY - lastY) + (134 * 134));

                lbTotalBetTai.transform.localPosition = new Vector3(lbTotalBetTai.transform.localPosition.x, newY + 2);

                // Runs when xiu's total is greater than or equal to tai's; on a tie the cut line's
                // height is 0.
                if (isTaiWin == false)
                {
                    var taiRedY = (chipsSmall[i] - chipsBig[i]) * (400 / (float)bigValue);

                    spriteCutLine.transform.localPosition = new Vector3(0, newY);
                    spriteCutLine.height = Mathf.RoundToInt(taiRedY);
                }
            }
            else
            {
                height = Mathf.Sqrt((newY - lastY) * (newY - lastY) + (134 * 134));
            }

            
            line.GetComponent<UISprite>().width = Mathf.RoundToInt(height);

            line.transform.localEulerAngles = new Vector3(0, 0, Mathf.Asin((newY - lastY) / height) * Mathf.Rad2Deg);

            lastY = newY;
        }

        var bigKey = lbTotalBetTai.transform.localPosition;
        var y = Mathf.Abs(bigKey.y - lbTotalBetXiu.transform.localPosition.y);

        Vector3 bigPosition = lbTotalBetTai.transform.localPosition;
        Vector3 smallPosition = lbTotalBetXiu.transform.localPosition;
        // If the two end labels are less than 30 px apart, each moves away from the other by half
        // the shortfall; a 10 px gap leaves them 30 px apart, each moved 10 px.
        if (y < 30)
        {
            if (smallPosition.y > bigPosition.y)
            {
                lbTotalBetXiu.transform.localPosition = new Vector3(smallPosition.x, smallPosition.y + ((30 - y) / 2));
                lbTotalBetTai.transform.localPosition = new Vector3(bigPosition.x, bigPosition.y - ((30 - y) / 2));
            }
            else
            {
                lbTotalBetXiu.transform.localPosition = new Vector3(smallPosition.x, smallPosition.y - ((30 - y) / 2));
                lbTotalBetTai.transform.localPosition = new Vector3(bigPosition.x, bigPosition.y + ((30 - y) / 2));
            }
        }

        // Keeps a label from sitting below y = 100. The checks use the positions saved before the
        // separation step, so a lifted label loses that step's shift, and at most one label is
        // lifted, with tai checked first.
        if (bigPosition.y < 100)
        {
            lbTotalBetTai.transform.localPosition = new Vector3(bigPosition.x, 100);
        }
        else if (smallPosition.y < 100)
        {
            lbTotalBetXiu.transform.localPosition = new Vector3(smallPosition.x, 100);
        }
    }


    /// <summary>
    /// Places one player's xiu bet on the xiu line. The x position uses 13.4 px per second, so 10 s
    /// matches one 134 px column. The y position is interpolated between the two cumulative totals
    /// around that moment. For example, a bet at 25 s sits at x = 335, halfway between slots 1 and
    /// 2. The six slots cover the 60 s of betting; a bet in its last second can count as 60 s (whole
    /// seconds), and from 60 s on the point sits at the last slot's total.
    /// </summary>
    private void instanceXiuPoint(float timeBet, int betValue, string betName, string time, int betRefund)
    {
        GameObject point = (GameObject)MonoBehaviour.Instantiate(xiuPointPrefab);

        point.transform.SetParent(objParent);
        point.transform.localScale = Vector3.one;

        float pointX = timeBet * (134 / 10f);
        float preChips = 0;
        float nextChips = 0;
        float pointY = 0;
        if (timeBet < 10)
        {
            preChips = 0;
            nextChips = chipsSmall[0];
            pointY = (nextChips - preChips) / 10 * timeBet;
        }
        else if (timeBet < 20)
        {
            preChips = chipsSmall[0];
            nextChips = chipsSmall[1];
            pointY = (nextChips - preChips) / 10 * (timeBet - 10) + preChips;
        }
        else if (timeBet < 30)
        {
            preChips = chipsSmall[1];
            nextChips = chipsSmall[2];
            pointY = (nextChips - preChips) / 10 * (timeBet - 20) + preChips; ;
        }
        else if (timeBet < 40)
        {
            preChips = chipsSmall[2];
            nextChips = chipsSmall[3];
            pointY = (nextChips - preChips) / 10 * (timeBet - 30) + preChips; ;
        }
        else if (timeBet < 50)
        {
            preChips = chipsSmall[3];
            nextChips = chipsSmall[4];
            pointY = (nextChips - preChips) / 10 * (timeBet - 40) + preChips; ;
        }
        else if (timeBet < 60)
        {
            preChips = chipsSmall[4];
            nextChips = chipsSmall[5];
            pointY = (nextChips - preChips) / 10 * (timeBet - 50) + preChips; ;
        }
        else if (timeBet < 70)
        {
            preChips = chipsSmall[5];
            nextChips = chipsSmall[5];
            pointY = (nextChips - preChips) / 10 * (timeBet - 60) + preChips; ;
        }
        else if (timeBet < 75)
        {
            preChips = chipsSmall[5];
            nextChips = chipsSmall[5];
            pointY = (nextChips - preChips) / 5 * (timeBet - 70) + preChips; ;
        }

        // Applies the same 400 / bigValue scale as the xiu line, so the marker sits on that line.
        // At 75 s or more no branch above matches, and the marker sits at y = 0.
        float newY = pointY * (400 / (float)bigValue);
        // name
        point.transform.FindChild("offset/Label - Name").GetComponent<UILabel>().text = betName;

        // bet
        point.transform.FindChild("offset/Label - Bet").GetComponent<UILabel>().text = "Đặt " + GameState.FormatLong(betValue);

        // time
        point.transform.FindChild("offset/Label - Time").GetComponent<UILabel>().text = "Lúc " + time;

        point.transform.localPosition = new Vector3(pointX, newY);
    }

    /// <summary>
    /// Tai twin of instanceXiuPoint, reading chipsBig instead of chipsSmall. For example, a bet 25
    /// s after start with chipsBig[1] = 150 and chipsBig[2] = 350 sits at x = 335 and at 150 + (200
    /// / 10) × 5 = 250 chips, before scaling.
    /// </summary>
    private void instanceTaiPoint(float timeBet, int betValue, string betName, string time, int betRefund)
    {
        GameObject point = (GameObject)MonoBehaviour.Instantiate(taiPointPrefab);

        point.transform.SetParent(objParent);
        point.transform.localScale = Vector3.one;

        float pointX = timeBet * (134 / 10f);
        float preChips = 0;
        float nextChips = 0;
        float pointY = 0;
        if (timeBet < 10)
        {
            preChips = 0;
            nextChips = chipsBig[0];
            pointY = (nextChips - preChips) / 10 * timeBet;
        }
        else if (timeBet < 20)
        {
            preChips = chipsBig[0];
            nextChips = chipsBig[1];
            pointY = (nextChips - preChips) / 10 * (timeBet - 10) + preChips;
        }
        else if (timeBet < 30)
        {
            preChips = chipsBig[1];
            nextChips = chipsBig[2];
            pointY = (nextChips - preChips) / 10 * (timeBet - 20) + preChips; ;
        }
        else if (timeBet < 40)
        {
            preChips = chipsBig[2];
            nextChips = chipsBig[3];
            pointY = (nextChips - preChips) / 10 * (timeBet - 30) + preChips; ;
        }
        else if (timeBet < 50)
        {
            preChips = chipsBig[3];
            nextChips = chipsBig[4];
            pointY = (nextChips - preChips) / 10 * (timeBet - 40) + preChips; ;
        }
        else if (timeBet < 60)
        {
            preChips = chipsBig[4];
            nextChips = chipsBig[5];
            pointY = (nextChips - preChips) / 10 * (timeBet - 50) + preChips; ;
        }
        else if (timeBet < 70)
        {
            preChips = chipsBig[5];
            nextChips = chipsBig[5];
            pointY = (nextChips - preChips) / 10 * (timeBet - 60) + preChips; ;
        }
        else if (timeBet < 75)
        {
            preChips = chipsBig[5];
            nextChips = chipsBig[5];
            pointY = (nextChips - preChips) / 5 * (timeBet - 70) + preChips; ;
        }

        float newY = pointY * (400 / (float)bigValue);
        // name
        point.transform.FindChild("offset/Label - Name").GetComponent<UILabel>().text = betName;

        // bet
        point.transform.FindChild("offset/Label - Bet").GetComponent<UILabel>().text = "Đặt " + GameState.FormatLong(betValue);

        // time
        point.transform.FindChild("offset/Label - Time").GetComponent<UILabel>().text = "Lúc " + time;

        point.transform.localPosition = new Vector3(pointX, newY);
    }


    private void InstanceYellowPoint()
    {
    }

    private void InstanceRedPoint()
    {
    }

    private int roundingTo(int myNum, int roundTo)
    {
        if (roundTo <= 0)
            return myNum;

        // Adds half a step and then rounds to the nearest step, which in practice pushes the value
        // up to the next multiple; for example, 12345 with step 1000 gives 13.845, which rounds to
        // 14, so the result is 13000.
        return Mathf.RoundToInt((myNum + roundTo / 2f) / roundTo) * roundTo;
    }

    /// <summary>
    /// Picks a step about one hundredth of the value; for example, 2,340,000 is over 1,000,000, so
    /// it uses a step of 100,000 and returns 2,400,000. Values of 1000 or less use a step of 1000,
    /// so 750 becomes 1000.
    /// </summary>
    private int roundInt(int myNum)
    {
        int num = 0;

        if (myNum > 10000000000)
        {
            num = 1000000000;
        }
        else if (myNum > 1000000000)
        {
            num = 100000000;
        }
        else if (myNum > 100000000)
        {
            num = 10000000;
        }
        else if (myNum > 10000000)
        {
            num = 1000000;
        }
        else if (myNum > 1000000)
        {
            num = 100000;
        }
        else if (myNum > 100000)
        {
            num = 10000;
        }
        else if (myNum > 10000)
        {
            num = 1000;
        }
        else if (myNum > 1000)
        {
            num = 100;
        }
        else
        {
            num = 1000;
        }
        return roundingTo(myNum, num);
    }
}
