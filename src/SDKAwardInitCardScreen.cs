/*
 * Resets the card type and amount in the shared event data, then labels each money button from the
 * comma-separated a=b pairs in the awardCRates preference.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;

// SDK Card
// Update card's money amount
[ActionCategory("SDK")]
public class SDKAwardInitCardScreen : FsmStateAction
{
	// money amount buttons
	[RequiredField]
	[CheckForComponent(typeof(UIButton))]
	public FsmGameObject[] moneyButtons;
	
    public override void OnEnter()
	{
		base.OnEnter();
		
		// Clears card type
		Fsm.EventData.StringData = string.Empty;
		
		// Clear selected money amount
		Fsm.EventData.IntData = 0;
		
		string[] levels = PlayerPrefs.GetString("awardCRates").Split(',');
		// Buttons with no matching entry keep their text; for example, entries 10000=5,20000=10
		// fill only the first two labels, as formatted amount VNĐ = formatted value.
		for(int i = 0; i < moneyButtons.Length; i ++)
		{
			if(i >= levels.Length)
				break;

				
			string[] levelParts = levels[i].Split('=');
			string levelString = GameState.FormatLong(long.Parse(levelParts[0])) + " VNĐ = " + GameState.FormatLong(long.Parse(levelParts[1]));

			moneyButtons[i].Value.transform.FindChild("Label").GetComponent<UILabel>().text = levelString;
		}
		
		Finish();
	}
}
