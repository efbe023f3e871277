/*
 * Places a bet through the web service, with a path built from the token, the chosen side and the
 * pending amount. isBetting stays true until a reply or error arrives, which makes TXCheckCanBet
 * send isFalse meanwhile. On success the server's chips and times replace the local values, the
 * pending amount is added to the placed total and cleared, and the success event fires. Errors are
 * logged; transport errors and code -1 also log the user out.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;
 
public class TXWSBet : TXWSBase {
	
	[RequiredField]
	public FsmGameObject errorFsm;
	
	[RequiredField]
	public FsmEventTarget successTarget;
	
	[RequiredField]
	public FsmEvent successEvent;
	
	[RequiredField]
	public UILabelIncrement lbMoney;
	
	[RequiredField]
	public UILabel lbTaiValue;
	
	[RequiredField]
	public UILabel lbXiuValue;
	
	[RequiredField]
	public UILabel lbSliderMax;
	
	[RequiredField]
	public UILabel lbLog;
	
	public override void OnEnter()
	{
		// Example: option 1 with 500 pending gives TaiXiuUserBet/<token>/1/500.
		service = "TaiXiuUserBet/" + gameState.userInfo.token + '/' + taixiuBet.option + '/' + taixiuBet.lastChip;
		
		taixiuBet.isBetting = true;

		// service must be set before base.OnEnter builds the request URL from it.
		base.OnEnter();
	}
	
	protected override void ProcessIOError(string error)
	{
        // Transport failures are reported with code 999 and treated like a lost session: the user
        // is logged out and autoLogin is saved as 0.
        DeltaDNAManager.TXErrorEncountered(999, error, DeltaDNAManager.TXErrorAction.BET);
        taixiuBet.isBetting = false;
		
		gameState.isLoggedIn = false;
		
		PlayerPrefs.SetInt("settings/autoLogin", 0);

		MessageBox.ShowNotification(error, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
	}
	
	protected override void ProcessErrorResult(int code, string message)
	{
        DeltaDNAManager.TXErrorEncountered(code, message, DeltaDNAManager.TXErrorAction.BET);
        lbLog.text = message;
		
		taixiuLog.AddLog(lbLog.text);
		
		taixiuBet.isBetting = false;
        
        // Only code -1 ends the session; other negative codes just show the message in the log.
        if(code == -1)
        {
            gameState.isLoggedIn = false;
            
            PlayerPrefs.SetInt("settings/autoLogin", 0);

            MessageBox.ShowNotification(message, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
        }
	}
	
	protected override void ProcessSuccessResult(IDictionary result)
	{
		taixiuBet.isBetting = false;
		
		gameState.userInfo.chips = long.Parse(result["chips"].ToString());
		
		taixiuBet.times = int.Parse(result["times"].ToString());
		
		lbSliderMax.text = GameState.FormatLong(gameState.userInfo.chips);
		
		lbLog.text = "Bạn vừa đặt cược " + GameState.FormatLong(taixiuBet.lastChip) + " Sao";
		
		taixiuLog.AddLog(lbLog.text);
		
		// The pending amount is added to the round total here, and lastChip is cleared only after
		// the reporting call below, which still reads it.
		taixiuBet.chip += taixiuBet.lastChip;
		
		// Update Money
		lbMoney.TweenValue(gameState.userInfo.chips);
		
		string betOption = string.Empty;
		
		if (taixiuBet.option == 1) {
			betOption = "TAI";
		}
		else {
			betOption = "XIU";
		}

        DeltaDNAManager.TXPlayerBet(taiXiuInfo.taixiuId, taixiuBet.lastChip, gameState.userInfo.accountName, gameState.userInfo.chips, betOption);
        
		// Clearing lastChip makes the next bet start from zero.
		taixiuBet.lastChip = 0;

        Fsm.Event(successTarget, successEvent);
	}
}
