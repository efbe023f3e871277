/*
 * Opens the device SMS composer addressed to 9029 with the top-up message for the chosen operator,
 * built from the same "smsCSyntax" format strings the syntax screen uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKChargingShowSMS : ActionBase 
{
    [RequiredField]
    public FsmInt valueCharge;

    [RequiredField]
    public FsmString simOperator;

    public override void OnEnter()
    {
		base.OnEnter();

		IDictionary smsCSyntax = JSON.JsonDecode(PlayerPrefs.GetString("smsCSyntax")) as IDictionary;
		int vcharge = valueCharge.Value;
		string simOp = simOperator.Value;

		// An operator other than the three listed opens nothing. The amount is divided by 1000 for
		// every operator except Viettel, matching the text on the syntax screen.
		switch (simOp)
		{
			case "mobifone":
				MessagingKit.ShowSMSComposer("9029", string.Format(smsCSyntax["mobifone"].ToString(), vcharge / 1000, gameState.userInfo.accountName.ToLower()));
				break;
			case "vinaphone":
				MessagingKit.ShowSMSComposer("9029", string.Format(smsCSyntax["vinaphone"].ToString(), vcharge / 1000, gameState.userInfo.accountName.ToLower()));
				break;
			case "viettel":
				MessagingKit.ShowSMSComposer("9029", string.Format(smsCSyntax["viettel"].ToString(), vcharge, gameState.userInfo.accountName.ToLower()));
				break;
		}
		
    }
}
