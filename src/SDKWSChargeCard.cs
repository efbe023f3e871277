/*
 * Redeems a prepaid card for chips: checks serial and PIN inputs, then sends the selected card
 * type, PIN and serial in a GET path through the base class. The outcome appears in one label
 * whose color switches between errorColor and successColor. The base OnUpdate polls the request
 * and calls the overrides here, and success logs a charge to DeltaDNAManager with the new balance.
 * Both events are optional and null-checked.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Procurios.Public;

public class SDKWSChargeCard : SDKWSBase
{
	[RequiredField]
	public FsmString selectedCard;
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject serialInput;
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject pinInput;
	[CheckForComponent(typeof(UILabel))]
	[RequiredField]
	public FsmGameObject errorLabel;
	[RequiredField]
	public FsmColor errorColor;
	[RequiredField]
	public FsmColor successColor;
	
	public FsmEvent successEvent;
	public FsmEvent failEvent;

	public override void OnEnter()
	{
		// There is no try block here, so each empty input reports, fires failEvent and finishes
		// directly.
		string serial = serialInput.Value.GetComponent<UIInput>().value.Trim();
		if (serial.Equals(string.Empty)){
			errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa nhập số serial của thẻ";
			errorLabel.Value.GetComponent<UILabel>().color = errorColor.Value;
			errorLabel.Value.SetActive(true);
			
			if (failEvent != null)
			{
				Fsm.Event(failEvent);
			}
			
			Finish();
			return;
		}
		
		string pin = pinInput.Value.GetComponent<UIInput>().value.Trim();
		if (pin.Equals(string.Empty)) {
			errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa nhập mật mã của thẻ";
			errorLabel.Value.GetComponent<UILabel>().color = errorColor.Value;
			errorLabel.Value.SetActive(true);
			
			if (failEvent != null)
			{
				Fsm.Event(failEvent);
			}
			
			Finish();
			return;
		}
		errorLabel.Value.SetActive(false);
		
		// Path order is serviceId, token, card type, PIN, serial, then a fixed last segment;
		// base.OnEnter appends a random query and starts the request.
		service = "CardCharging/" + gameState.serviceId + "/" + gameState.userInfo.token + "/" + selectedCard.Value + "/" + pin + "/" + serial + "/0";
		base.OnEnter();
	}

	protected override void ProcessIOError(string error)
	{
		errorLabel.Value.GetComponent<UILabel>().text = error;
		errorLabel.Value.GetComponent<UILabel>().color = errorColor.Value;
		errorLabel.Value.SetActive(true);
		
		if (failEvent != null)
		{
			Fsm.Event(failEvent);
		}
	}

	protected override void ProcessErrorResult(int code, string message)
	{
		errorLabel.Value.GetComponent<UILabel>().text = message;
		errorLabel.Value.GetComponent<UILabel>().color = errorColor.Value;
		errorLabel.Value.SetActive(true);
		
		if (failEvent != null)
		{
			Fsm.Event(failEvent);
		}
	}
	
	protected override void ProcessEmptyResult()
	{
		if (failEvent != null)
		{
			Fsm.Event(failEvent);
		}
	}
	
	protected override void ProcessSuccessResult(IDictionary result)
	{
		int amount = int.Parse(result["value"].ToString());
		// The reply's coin value is scaled by 1000 into chips, e.g. coin 20 adds 20000 to the
		// current balance for the logged total.
		long chips = gameState.userInfo.chips + long.Parse(result["coin"].ToString()) * 1000;
		// Only these six card types log a charge; any other selected value skips the log but still
		// shows success.
		switch (selectedCard.Value)
        {
        case "vinaphone":
            DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.VINA, amount, int.Parse(result["coin"].ToString()) * 1000, chips);
            break;
        case "mobifone":
            DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.MOBI, amount, int.Parse(result["coin"].ToString()) * 1000, chips);
            break;
        case "viettel":
            DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.VT, amount, int.Parse(result["coin"].ToString()) * 1000, chips);
            break;
        case "vcoin":
            DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.VCOIN, amount, int.Parse(result["coin"].ToString()) * 1000, chips);
            break;
        case "gate":
            DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.GATE, amount, int.Parse(result["coin"].ToString()) * 1000, chips);
            break;
        case "bit":
            DeltaDNAManager.PlayerCharge(DeltaDNAManager.ChargeType.BIT, amount, int.Parse(result["coin"].ToString()) * 1000, chips);
            break;
        }
		
		// The error label doubles as the success message, recolored with successColor.
		errorLabel.Value.GetComponent<UILabel>().text = "Bạn đã nạp thẻ thành công!";
		errorLabel.Value.GetComponent<UILabel>().color = successColor.Value;
		errorLabel.Value.SetActive(true);
		
		if (successEvent != null)
		{
			Fsm.Event(successEvent);
		}
	}
}
