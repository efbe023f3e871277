/*
 * Changes the login password: checks old, new and repeated new password inputs, POSTs the old and
 * new passwords with session token and serviceId, and shows network and server errors in the error
 * label. OnEnter starts the request itself; the base OnUpdate polls it and calls the overrides
 * here. failEvent is optional, so each use is null-checked.
 */
using UnityEngine;
using System;
using System.Collections;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Procurios.Public;

public class SDKWSChangePassword : SDKWSBase
{
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject oldPasswordInput;
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject newPasswordInput;
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject reNewPasswordInput;
	[CheckForComponent(typeof(UILabel))]
	[RequiredField]
	public FsmGameObject errorLabel;
	
	[RequiredField]
	public FsmEvent successEvent;
	public FsmEvent failEvent;

	public override void OnEnter()
	{
		try
		{
			// Only the old password is trimmed; the new ones are sent as typed.
			string oldPassword = CheckAndGetInput(oldPasswordInput, "Bạn chưa nhập mật khẩu cũ").Trim();
			
			string password = CheckAndGetInput(newPasswordInput, "Bạn chưa nhập mật khẩu mới");
			string rePassword = CheckAndGetInput(reNewPasswordInput, "Bạn chưa xác nhận mật khẩu mới");
			
			// Comparison is exact and case-sensitive, e.g. "abc" and "abc " differ.
			if (!password.Equals(rePassword))
			{
				errorLabel.Value.GetComponent<UILabel>().text = "Mật khẩu xác nhận không đúng";
				errorLabel.Value.SetActive(true);

				if (failEvent != null)
				{
					Fsm.Event(failEvent);
				}
				
				Finish();
				return;
			}
			errorLabel.Value.SetActive(false);
			
			service = "ChangeLoginPassword";
			
			WWWForm form = new WWWForm();
			form.AddField("sessionId", gameState.userInfo.token);
			form.AddField("serviceId", gameState.serviceId);
			form.AddField("oldPassword", oldPassword);
			form.AddField("newPassword", password);
			
			web = new WWW(ws + service, form);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Unlike the send-star versions, this reports the failure itself, firing failEvent and
	/// finishing before it throws, because the caller's catch does nothing.
	/// </summary>
	protected string CheckAndGetInput(FsmGameObject input, string message)
	{
		string s = input.Value.GetComponent<UIInput>().value;
		if (s.Equals(string.Empty))
		{
			errorLabel.Value.GetComponent<UILabel>().text = message;
			// Logs the label's active state before and after it is shown.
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
		return s;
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
		
	/// <summary>
	/// The notification is shown before successEvent fires.
	/// </summary>
	protected override void ProcessSuccessResult(IDictionary result)
	{
		SDKMessageBox.ShowNotification(
			"Thay đổi mật khẩu thành công",
			Owner.GetComponent<PlayMakerFSM>().Fsm
		);
		
		Fsm.Event(successEvent);
	}
}
