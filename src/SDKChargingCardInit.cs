/*
 * Hides the charging and rate screens, then fills the rate labels from the comma-separated
 * "cardCRates" preference.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKChargingCardInit : FsmStateAction
{
    [RequiredField]
    public FsmGameObject chargingScreen;

    [RequiredField]
    public FsmGameObject rateScreen;

	public FsmGameObject[] rateLabels;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
        chargingScreen.Value.SetActive( false );
        rateScreen.Value.SetActive( false );
		
		string[] cardRates = PlayerPrefs.GetString("cardCRates").Split(',');

        // The loop runs only as far as the shorter of the two arrays. With "10,,20", label 0 shows
        // 10, label 1 is hidden and label 2 shows 20, while labels past the end of the list keep
        // their old state.
        for (int i = 0; i < cardRates.Length && i < rateLabels.Length; i++)
        {
            if (cardRates[i].Equals(string.Empty))
            {
                // Label slots with no object assigned are skipped in both branches.
                if (rateLabels[i].Value != null)
                {
                    rateLabels[i].Value.SetActive(false);
                }
            }
            else
            {
                if (rateLabels[i].Value != null)
                {
                    rateLabels[i].Value.SetActive(true);
                    rateLabels[i].Value.GetComponent<UILabel>().text = cardRates[i];
                }
            }
        }
    }
}
