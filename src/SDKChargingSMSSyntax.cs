/*
 * Shows the SMS syntax screen and fills one label per mobile operator from format strings stored
 * as JSON under "smsCSyntax".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKChargingSMSSyntax : ActionBase
{
    [RequiredField]
    public FsmInt ChargeValue;

    [RequiredField]
	public FsmGameObject syntaxScreen;

    [RequiredField]
    public UILabel lbVinaphone;

    [RequiredField]
	public UILabel lbMobifone;

    [RequiredField]
	public UILabel lbViettel;

    public override void OnEnter()
    {
        base.OnEnter();

        syntaxScreen.Value.SetActive(true);

		IDictionary smsCSyntax = JSON.JsonDecode(PlayerPrefs.GetString("smsCSyntax")) as IDictionary;
		int vcharge = ChargeValue.Value;

		// Placeholder {0} is the amount in thousands for this operator and Mobifone (20000 gives
		// 20, and integer division drops any remainder), while Viettel gets the full amount.
		// Placeholder {1} is the lower-cased account name.
		lbVinaphone.text = string.Format(smsCSyntax["vinaphone"].ToString(), vcharge / 1000, gameState.userInfo.accountName.ToLower());
		lbMobifone.text = string.Format(smsCSyntax["mobifone"].ToString(), vcharge / 1000, gameState.userInfo.accountName.ToLower());
		lbViettel.text = string.Format(smsCSyntax["viettel"].ToString(), vcharge, gameState.userInfo.accountName.ToLower());
    }
}
