/*
 * Loads the signed-in user's chip balance and current tai/xiu bet. If a bet already exists, it
 * hides both side buttons, stores the bet count, amount and side in TXActionBase.taixiuBet, and
 * shows the amount on that side's label. After three bets it broadcasts a disable event; otherwise
 * it re-enables the bet values, but only during the "BET" stage. successEvent fires after every
 * successful response.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class TXWSCheckBet : TXWSBase
{
    [RequiredField]
    public GameObject ObjButtonTai;

    [RequiredField]
    public GameObject ObjButtonXiu;

	[RequiredField]
	public UILabel lbPlayerBetTai;
	
	[RequiredField]
	public UILabel lbPlayerBetXiu;
	
	[RequiredField]
	public FsmEventTarget	successTarget;
	
	[RequiredField]
	public FsmEvent		    successEvent;

	public override void OnEnter() 
	{
		service = "TaiXiuUserInfo/" + gameState.userInfo.token;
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
		gameState.userInfo.chips = long.Parse(result["chips"].ToString());
        // A bet of 0 means nothing has been placed yet; the buttons and taixiuBet are then left
        // unchanged.
        if (int.Parse(result["bet"].ToString()) > 0)
		{
            ObjButtonTai.SetActive(false);
            ObjButtonXiu.SetActive(false);

            TXActionBase.taixiuBet.times = int.Parse(result["times"].ToString());
            TXActionBase.taixiuBet.chip = int.Parse(result["bet"].ToString());

            if (bool.Parse(result["tai"].ToString()))
			{
				// The option value marks the side: 1 for tai and 0 for xiu.
				TXActionBase.taixiuBet.option = 1;
                
				lbPlayerBetTai.text = GameState.FormatLong(TXActionBase.taixiuBet.chip);
				
			 	if (TXActionBase.taixiuBet.times == 3)
                {
                    PlayMakerFSM.BroadcastEvent("TX / Disable");
                }
                else
                {
                    if(TXActionBase.taiXiuInfo.stage == "BET")
                        PlayMakerFSM.BroadcastEvent("TX / Enable Bet Value");
                }

            }
            else
			{
				TXActionBase.taixiuBet.option = 0;
				
             	lbPlayerBetXiu.text = GameState.FormatLong(TXActionBase.taixiuBet.chip);
				
				if (TXActionBase.taixiuBet.times == 3)
                {
                    PlayMakerFSM.BroadcastEvent("TX / Disable");
                }
                else
                {
                    if (TXActionBase.taiXiuInfo.stage == "BET")
                        PlayMakerFSM.BroadcastEvent("TX / Enable Bet Value");
                }
            }
        }
        
		Fsm.Event(successTarget, successEvent);
	}
}
