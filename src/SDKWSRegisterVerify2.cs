/*
 * Activates a newly registered account. It takes the account name saved under AccountVerify in
 * PlayerPrefs, reads an OTP, and hands an ActivateAccount2 path of both URI-escaped values to
 * base.OnEnter. An empty OTP shows a message and fires failEvent before any request. Errors show
 * their text and fire failEvent, and success fires successEvent without reading the reply.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System;

public class SDKWSRegisterVerify2 : SDKWSBase
{
	
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject otpInput;
	
	[ActionSection("Nếu có lỗi")]
	[CheckForComponent(typeof(UILabel))]
	[RequiredField]
	public FsmGameObject errorLabel;
	
	[ActionSection("Xử lý kết quả")]
	[RequiredField]
	public FsmEvent successEvent;
	public FsmEvent failEvent;
	
	
	private string accountName;
	private string otp;
	
	// Code that runs on entering the state.
	public override void OnEnter()
	{
		try
		{
            // GetString returns an empty string if no registration stored this key.
            accountName = PlayerPrefs.GetString("AccountVerify");
            otp = CheckAndGetInput(otpInput, "Bạn chưa nhập OTP").Trim();
			
			errorLabel.Value.SetActive(false);

            // some string must be escaped
            service = "ActivateAccount2/" + Uri.EscapeDataString(accountName)
                        + "/" + Uri.EscapeDataString(otp);
						

			// Escaping keeps a '/' in either value from adding a path segment.
			base.OnEnter();
		}
		catch (Exception)
		{
		}
	}
	
	/// <summary>
	/// An empty value shows the message, fires failEvent if set, finishes and throws.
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
