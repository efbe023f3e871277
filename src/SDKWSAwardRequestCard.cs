/*
 * Sends a scratch-card award request for the provider and face value carried in the triggering
 * event's data, then reports the outcome to the state machine. OnEnter checks both values, builds
 * a GET path and hands it to the base class, whose OnUpdate polls the request and calls the
 * Process overrides below. Failure paths fire failEvent, while success fires successEvent, logs a
 * sale to DeltaDNAManager and shows a summary notification.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Procurios.Public;

public class SDKWSAwardRequestCard : SDKWSBase
{
	[CheckForComponent(typeof(UILabel))]
	[RequiredField]
	public FsmGameObject errorLabel;
	
	[RequiredField]
	public FsmEvent successEvent;
	[RequiredField]
	public FsmEvent failEvent;

	// The provider of this request, for the sale logged on its reply.
	private string requestedProvider;

	public override void OnEnter()
	{
		try
		{
			// Provider and value come from the event that entered this state, not from an input
			// field; a null string here throws and reaches the catch, which fires failEvent
			// without updating the label.
			string provider = Fsm.EventData.StringData.Trim();
			if (provider == string.Empty)
			{
				errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa chọn loại thẻ cào";
				errorLabel.Value.SetActive(true);
				// The thrown exception only routes control into the catch below, so validation
				// failures share its failEvent-and-Finish path.
				throw new UnityException();
			}
			requestedProvider = provider;
			int money = Fsm.EventData.IntData;
			if (money == 0)
			{
				errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa chọn mệnh giá thẻ";
				errorLabel.Value.SetActive(true);
				throw new UnityException();
			}
			errorLabel.Value.SetActive(false);
			
			// Path segments are serviceId, session token, provider and value; base.OnEnter appends
			// a random query and starts the request, so service must be set before calling it.
			service = "RequestCardAward/" + gameState.serviceId + "/" + gameState.userInfo.token + "/" + provider + "/" + money;
			base.OnEnter();
		}
		catch (Exception)
		{
			Fsm.Event(failEvent);
			Finish();
		}
	}

	protected override void ProcessIOError(string error)
	{
		SDKMessageBox.ShowNotification(error);
		Fsm.Event(failEvent);
	}

	protected override void ProcessErrorResult(int code, string message)
	{
		SDKMessageBox.ShowNotification(message);
		Fsm.Event(failEvent);
	}
	
	protected override void ProcessEmptyResult()
	{
		Fsm.Event(failEvent);
	}
	
	protected override void ProcessSuccessResult(IDictionary result)
	{
		// successEvent is fired before the message is built and the sale is logged.
		Fsm.Event(successEvent);
		
		string message = "Yêu cầu #{0} đổi thưởng thẻ cào:\r\nLoại thẻ: {1}, mệnh giá: {2} VNĐ\r\nSao đổi thưởng: {3} SAO" + 
				"\r\n\r\nChúng tôi sẽ duyệt và trả lời yêu cầu đổi thưởng của bạn trong thời gian sớm nhất!";
		message = String.Format(
			message,
			result["requestId"].ToString(),
			result["provider"].ToString(),
			GameState.FormatLong(long.Parse(result["money"].ToString())),
			GameState.FormatLong(long.Parse(result["deposit"].ToString()))
		);
		
		// Balance after the request is current chips minus the deposit the reply reports, e.g.
		// 500000 chips with deposit 120000 logs 380000.
		long chips = gameState.userInfo.chips - long.Parse(result["deposit"].ToString());
		
		// The switch uses the provider sent in OnEnter, not result["provider"]; a provider outside
		// these six cases logs no sale.
		string provider = requestedProvider;
        switch (provider)
        {
        case "vinaphone":
            DeltaDNAManager.PlayerSell(DeltaDNAManager.ChargeType.VINA, int.Parse(result["deposit"].ToString()), int.Parse(result["money"].ToString()), chips);
            break;
        case "mobifone":
            DeltaDNAManager.PlayerSell(DeltaDNAManager.ChargeType.MOBI, int.Parse(result["deposit"].ToString()), int.Parse(result["money"].ToString()), chips);
            break;
        case "viettel":
            DeltaDNAManager.PlayerSell(DeltaDNAManager.ChargeType.VT, int.Parse(result["deposit"].ToString()), int.Parse(result["money"].ToString()), chips);
            break;
        case "vcoin":
            DeltaDNAManager.PlayerSell(DeltaDNAManager.ChargeType.VCOIN, int.Parse(result["deposit"].ToString()), int.Parse(result["money"].ToString()), chips);
            break;
        case "gate":
            DeltaDNAManager.PlayerSell(DeltaDNAManager.ChargeType.GATE, int.Parse(result["deposit"].ToString()), int.Parse(result["money"].ToString()), chips);
            break;
        case "bit":
            DeltaDNAManager.PlayerSell(DeltaDNAManager.ChargeType.BIT, int.Parse(result["deposit"].ToString()), int.Parse(result["money"].ToString()), chips);
            break;
        }
		
		SDKMessageBox.ShowNotification(
			message,
			Owner.GetComponent<PlayMakerFSM>().Fsm
		);
	}
}
