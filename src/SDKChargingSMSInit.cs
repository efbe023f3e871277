/*
 * Lists the eight fixed SMS top-up amounts, each with its rate taken from the comma-separated
 * "smsCRates" preference.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKChargingSMSInit : FsmStateAction
{
	[RequiredField]
	public FsmGameObject syntaxScreen;
    
    [CheckForComponent( typeof( UILabel ) )]
    [RequiredField]
    public FsmGameObject[] chargingLabels;

	public override void OnEnter()
	{
		base.OnEnter();

		syntaxScreen.Value.SetActive(false);

		string[] valuecharge = { "100.000", "50.000", "30.000", "20.000", "15.000", "10.000", "5.000", "2.000" };
		string[] smsCRates = PlayerPrefs.GetString("smsCRates").Split(',');

		// Amounts past the end of the rate list show "= 1.000". A missing preference splits into
		// one empty entry, so the first label then gets an empty rate. chargingLabels needs at
		// least eight entries.
		for (int i = 0; i < valuecharge.Length; i++)
        {
			if(smsCRates.Length <= i)
				chargingLabels[i].Value.GetComponent<UILabel>().text = valuecharge[i] + " = 1.000";
			else
				chargingLabels[i].Value.GetComponent<UILabel>().text = valuecharge[i] + " = " + smsCRates[i];
        }

	}
}
