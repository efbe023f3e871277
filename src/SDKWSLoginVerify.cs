/*
 * Confirms a login with a one-time code by posting the OTP, service id, service key, account name
 * and password to ConfirmAndLogin2. An empty OTP is reported on the error label with failEvent
 * before any request. On success, the session and profile fields of the reply are copied into
 * gameState.userInfo, analytics start, and successEvent fires. Transport and server errors show
 * their text and fire failEvent; an empty reply only fires failEvent.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System;

public class SDKWSLoginVerify : SDKWSBase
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
            // Throws out of the try when the OTP is empty, so the form below is never built.
            otp = CheckAndGetInput(otpInput, "Bạn chưa nhập OTP").Trim();
			
			errorLabel.Value.SetActive(false);

            service = "ConfirmAndLogin2";
            WWWForm loginForm = new WWWForm();
            loginForm.AddField("serviceId", gameState.serviceId);
            loginForm.AddField("secretKey", gameState.serviceKey);
            loginForm.AddField("accountName", gameState.userInfo.accountName);
            loginForm.AddField("password", gameState.password);
            loginForm.AddField("otpCode",otp);
            // The request is created here with a POST form, not through base.OnEnter.
            web = new WWW(ws + service, loginForm);
            Debug.Log("Call: http://game.example:8998/GameService/SlotService.svc/" + service);
		}
		catch (Exception)
		{
		}
	}
	
	/// <summary>
	/// Same check as in the other login actions: an empty value shows the message, fires failEvent,
	/// finishes and throws.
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
	
	/// <summary>
	/// Reads the reply by key directly, so a missing sessionId, accessId, userId, userName,
	/// displayName, ipAddress, phone or flag value makes this throw before successEvent fires. Only
	/// email is optional; when it is absent, the previous email is kept.
	/// </summary>
	protected override void ProcessSuccessResult(IDictionary result)
	{
		//store user info
        gameState.userInfo.token = result["sessionId"].ToString();
		gameState.userInfo.accessId = result["accessId"].ToString();
        // userId must parse as an int, e.g. "123" gives accountId 123; a non-numeric value throws
        // FormatException.
        gameState.userInfo.accountId = (int.Parse(result["userId"].ToString()));
        gameState.userInfo.accountName = result["userName"].ToString();
        gameState.userInfo.displayName = result["displayName"].ToString();
        gameState.userInfo.accountIP = result["ipAddress"].ToString();
        gameState.userInfo.phone = result["phone"].ToString();
        if (result.Contains("email"))
        {
            gameState.userInfo.email = result["email"].ToString();
        }
        // A non-numeric flag throws here, before analytics start and before successEvent fires.
        int flag = int.Parse(result["flag"].ToString());
        Debug.Log("Đăng nhập thành công");
        // Analytics get the raw userId string and the token stored just above.
        DeltaDNAManager.StartAnalytic(result["userId"].ToString(), gameState.userInfo.token);
		Fsm.Event(successEvent);
	}
}
