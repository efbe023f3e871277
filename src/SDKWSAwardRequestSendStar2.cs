/*
 * Prepares a star transfer without a transaction password: checks recipient, amount and
 * description, POSTs recipient, amount, session token and serviceId to the second prepare
 * endpoint, and on reply fills the amount and fee labels. OnEnter starts the request itself rather
 * than through base.OnEnter; the base OnUpdate polls it and calls the overrides below.
 */
using UnityEngine;
using System;
using System.Collections;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Procurios.Public;

public class SDKWSAwardRequestSendStar2 : SDKWSBase
{
	[RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject accountInput;
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject numberInput;
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject descriptionInput;
	
	public UILabel accountLabel;
	public UILabel numberLabel;
	public UILabel descriptionLabel;
	public UILabel realStar;
	public UILabel fee;
	public GameObject ObjRequest;
	public GameObject ObjConfirm;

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
			// Checked in order; the first empty input throws into the catch with its own message,
			// and none are trimmed.
			string account = CheckAndGetInput(accountInput, "Bạn chưa nhập tài khoản người nhận");
			string number = CheckAndGetInput(numberInput, "Bạn chưa nhập số sao chuyển");
			string description = CheckAndGetInput(descriptionInput, "Bạn chưa nhập nội dung chuyển");
			errorLabel.Value.SetActive(false);
			service = "PrepareTransferStar2";
			
			WWWForm form = new WWWForm();
			form.AddField("sessionId", gameState.userInfo.token);
			form.AddField("serviceId", gameState.serviceId);
			form.AddField("toUser", account);
			form.AddField("amount", number);
			
			accountLabel.text = account;
			
			// A non-numeric amount throws here before the request starts, so failEvent fires
			// instead.
			realStar.text = GameState.FormatLong(long.Parse(number));
			descriptionLabel.text = description;
			
			web = new WWW(ws + service, form);
		}
		catch (Exception)
		{
			Fsm.Event(failEvent);
			Finish();
		}
	}

	/// <summary>
	/// Shows the given message and throws on an empty input, so OnEnter's catch handles the
	/// failure.
	/// </summary>
	protected string CheckAndGetInput(FsmGameObject input, string message)
	{
		string s = input.Value.GetComponent<UIInput>().value;
		if (s.Equals(string.Empty))
		{
			errorLabel.Value.GetComponent<UILabel>().text = message;
			errorLabel.Value.SetActive(true);
			throw new UnityException();
		}
		return s;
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
		// The reply's amount, not the typed one, is stored under this key and shown with the fee.
		PlayerPrefs.SetInt("@SendStarAmount", int.Parse(result["amount"].ToString()));
		numberLabel.text = GameState.FormatLong(long.Parse(result["amount"].ToString()));
		fee.text = GameState.FormatLong(long.Parse(result["fee"].ToString()));
		
		Fsm.Event(successEvent);
		Finish();
	}
}
