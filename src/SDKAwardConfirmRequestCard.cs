/*
 * Checks the card type (event string data) and the amount (event int data); if either is missing
 * it shows an error and fires failEvent, otherwise it hides the error and fires successEvent.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;

// SDK Card
// Test if users selected both card type and money amount
[ActionCategory("SDK")]
public class SDKAwardConfirmRequestCard : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject errorLabel;
	
	[RequiredField]
	public FsmEvent successEvent;
	
	[RequiredField]
	public FsmEvent failEvent;
	
    public override void OnEnter()
	{
		try
		{
			string cardType = Fsm.EventData.StringData.Trim();
			if(cardType == string.Empty)
			{
				errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa chọn loại thẻ cào";
				errorLabel.Value.SetActive(true);
				// Throwing jumps to the catch, which sends failEvent and finishes; the success
				// path sends its event without calling Finish.
				throw new UnityException();
			}
			
			int moneyLevel = Fsm.EventData.IntData;
			if(moneyLevel == 0)
			{
				errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa chọn mệnh giá thẻ";
				errorLabel.Value.SetActive(true);
				throw new UnityException();
			}
			
			errorLabel.Value.SetActive(false);
			Fsm.Event(successEvent);
		}
		catch
		{
			Fsm.Event(failEvent);
			Finish();
		}
	}
}
