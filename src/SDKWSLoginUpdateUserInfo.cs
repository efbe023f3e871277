/*
 * Validates a display name and phone number from two UIInput fields, then posts them with the
 * stored account name and password as a form to the UpdateUserInfo2 service. An empty field shows
 * its message on the error label, fires failEvent and finishes before any request is built. The
 * overridden SDKWSBase handlers show transport and server error text and fire failEvent, fire only
 * failEvent on an empty reply, and fire successEvent on success.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System;

public class SDKWSLoginUpdateUserInfo : SDKWSBase
{
	
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject displayNameInput;
	
	
    [RequiredField]
	[CheckForComponent(typeof(UIInput))]
	public FsmGameObject phoneInput;
	
	[ActionSection("Nếu có lỗi")]
	[CheckForComponent(typeof(UILabel))]
	[RequiredField]
	public FsmGameObject errorLabel;
	
	[ActionSection("Xử lý kết quả")]
	[RequiredField]
	public FsmEvent successEvent;
	public FsmEvent failEvent;
	
	
	private string displayName;
	private string phone;
	
	// Code that runs on entering the state.
	public override void OnEnter()
	{
		// CheckAndGetInput shows the message, fires failEvent and calls Finish before it throws,
		// so the catch only ends OnEnter early and no request is made.
		try
		{
            // Fields are checked in this order, so if both are empty only the display name message
            // appears.
            displayName = CheckAndGetInput(displayNameInput, "Bạn chưa nhập tên hiển thị").Trim();
            phone = CheckAndGetInput(phoneInput, "Bạn chưa nhập số điện thoại").Trim();
			
			// The label is hidden only after both inputs pass.
			errorLabel.Value.SetActive(false);

            service = "UpdateUserInfo2";
            WWWForm loginForm = new WWWForm();
            loginForm.AddField("accountName", gameState.userInfo.accountName);
            loginForm.AddField("password", gameState.password);
            loginForm.AddField("displayName", displayName);
            loginForm.AddField("phone", phone);
            // The request is created here with a POST form instead of through base.OnEnter.
            web = new WWW(ws + service, loginForm);
		}
		catch (Exception)
		{
		}
	}
	
	/// <summary>
	/// Returns the UIInput text unchanged. For an empty string it sets and shows the label, fires
	/// failEvent if set, calls Finish and throws UnityException so the caller stops.
	/// </summary>
	protected string CheckAndGetInput(FsmGameObject input, string message)
	{
		string value = input.Value.GetComponent<UIInput>().value;
		if (value.Equals(string.Empty))
		{
			errorLabel.Value.GetComponent<UILabel>().text = message;
            Debug.Log("errorLabel :" + errorLabel.Value.activeSelf);
			errorLabel.Value.SetActive(true);
            Debug.Log("errorLabel :" + errorLabel.Value.activeSelf);
			if (failEvent != null)
			{
				Fsm.Event(failEvent);
			}
			Finish();
			throw new UnityException();
		}
		return value;
	}

	protected override void ProcessIOError(string error)
	{
		errorLabel.Value.GetComponent<UILabel>().text = error;
		errorLabel.Value.SetActive(true);
		if (failEvent != null)
		{
			Fsm.Event(failEvent);
		}
	}
	
	/// <summary>
	/// Only the server message is shown; code is ignored.
	/// </summary>
	protected override void ProcessErrorResult(int code, string message)
	{
		errorLabel.Value.GetComponent<UILabel>().text = message;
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
		Fsm.Event(successEvent);
	}
}
