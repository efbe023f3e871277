/*
 * Registers an account by posting a form to Register2. It reads account name, display name, email,
 * phone, password and retyped password, requires each to be non-empty and the passwords to match,
 * and reports any failure on the error label with failEvent. After the checks pass, it stores
 * email, phone and account name in PlayerPrefs: SDKWSRegisterVerify2 reads AccountVerify, and
 * SDKWSResendEmailVerify reads EmailVerify. A successful reply records the registration with
 * DeltaDNAManager and fires successEvent.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System;

public class SDKWSRegister2 : SDKWSBase
{
	
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
    public FsmGameObject accountNameInput;

    [CheckForComponent(typeof(UIInput))]
    [RequiredField]
    public FsmGameObject displayNameInput;
	
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject emailInput;
	
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject phoneInput;

	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject passwordInput;

	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject retypedPasswordInput;
	
	[ActionSection("Nếu có lỗi")]
	[CheckForComponent(typeof(UILabel))]
	[RequiredField]
	public FsmGameObject errorLabel;
	
	[ActionSection("Xử lý kết quả")]
	[RequiredField]
	public FsmEvent successEvent;
	public FsmEvent failEvent;
	
	
	private string accountName;
	private string displayName;
	private string email;
	private string phone;
	
	// Code that runs on entering the state.
	public override void OnEnter()
	{
		try
		{
			// Checks run in field order; the first empty field throws and skips the rest.
			// Passwords keep their spaces.
			accountName = CheckAndGetInput(accountNameInput, "Bạn chưa nhập tên đăng nhập").Trim();
            displayName = CheckAndGetInput(displayNameInput, "Bạn chưa nhập tên hiển thị").Trim();
			email = CheckAndGetInput(emailInput, "Bạn chưa nhập email").Trim();
            phone = CheckAndGetInput(phoneInput, "Bạn chưa nhập số điện thoại").Trim();
			string password = CheckAndGetInput(passwordInput, "Bạn chưa nhập mật khẩu đăng nhập");
			string retypedPass = CheckAndGetInput(retypedPasswordInput, "Bạn chưa xác nhận mật khẩu đăng nhập");

			// check retyped password
			if(!password.Equals(retypedPass))
			{
				// On a password mismatch, this path reports the error and returns instead of
				// throwing.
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

            // Stored before the request, so each registration attempt overwrites the previous
            // values even if the server rejects it.
            PlayerPrefs.SetString("EmailVerify", email);
            PlayerPrefs.SetString("PhoneVerify", phone);
            PlayerPrefs.SetString("AccountVerify", accountName);

            // The values travel as form fields, so no URI escaping is applied, unlike the path in
            // SDKWSRegister.
            service = "Register2";
            WWWForm loginForm = new WWWForm();
            loginForm.AddField("accountName", accountName);
            loginForm.AddField("displayName", displayName);
            loginForm.AddField("phone", phone);
            loginForm.AddField("email", email);
            loginForm.AddField("password", password);
            // The request starts here; base.OnEnter is not called.
            web = new WWW(ws + service, loginForm);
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
        DeltaDNAManager.PlayerRegister(accountName, email, phone);
		Fsm.Event(successEvent);
	}
}
