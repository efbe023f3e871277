/*
 * Clears the selected level in the event data and labels each bank level button from the
 * awardBRates preference.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Text;

// SDK Bank
// Prepare bank's money amount
[ActionCategory("SDK")]
public class SDKAwardInitBankScreen : FsmStateAction
{
	[CheckForComponent(typeof(UIButton))]
	[RequiredField]
	public FsmGameObject[] levelButtons;
	
	// Update bank's money amount
	public override void OnEnter()
	{
		base.OnEnter();

		Fsm.EventData.IntData = 0;
		
		// Entries are a=b pairs separated by commas, and each one becomes "formatted a VNĐ =
		// formatted b". Buttons beyond the entry count keep their text, and a non-numeric part
		// throws FormatException.
		string[] levels = PlayerPrefs.GetString("awardBRates").Split(',');
		for(int i = 0; i < levelButtons.Length; i ++)
		{
			if(i >= levels.Length)
				break;
			
			string[] levelParts = levels[i].Split('=');
			string levelString = GameState.FormatLong(long.Parse(levelParts[0])) + " VNĐ = " + GameState.FormatLong(long.Parse(levelParts[1]));
			levelButtons[i].Value.transform.FindChild("Label").GetComponent<UILabel>().text = levelString;
		}
		
		Finish();
	}
}
