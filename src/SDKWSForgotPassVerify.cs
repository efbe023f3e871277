/*
 * Completes password recovery: checks the OTP and a new password typed twice, then posts them to
 * ConfirmAndRecoverPassword2 with the account name held in gameState. Here CheckAndGetInput raises
 * failEvent and finishes by itself before throwing, so the catch in OnEnter does nothing and the
 * event fires once. The account name comes from gameState.userInfo.accountName, which
 * SDKWSForgotPassword and SDKWSLogin2 fill from their replies. failEvent is optional, and every
 * path checks it for null before raising it.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSForgotPassVerify : SDKWSBase
{
    [CheckForComponent(typeof (UIInput))]
    [RequiredField]
    public FsmGameObject otpInput;

    [RequiredField]
    [CheckForComponent(typeof (UIInput))]
    public FsmGameObject passwordInput;

    [CheckForComponent(typeof (UIInput))]
    [RequiredField]
    public FsmGameObject retypedPasswordInput;

    [CheckForComponent(typeof (UILabel))]
    [RequiredField]
    public FsmGameObject errorLabel;

    [RequiredField]
    public FsmEvent successEvent;

    /// <summary>
    /// Not marked required. When it is null, the event is skipped but the label still shows the
    /// message.
    /// </summary>
    public FsmEvent failEvent;
    private string accountName;
    private string phone;

    private string otp;

    public override void OnEnter()
    {
        try
        {
            otp = CheckAndGetInput(otpInput, "Bạn chưa nhập mã xác thực").Trim();

            string password = CheckAndGetInput(passwordInput, "Bạn chưa nhập mật khẩu đăng nhập");
            string retypedPassword = CheckAndGetInput(retypedPasswordInput, "Bạn chưa xác nhận mật khẩu đăng nhập");
            // The comparison is exact and case-sensitive. A mismatch fails locally without sending
            // any request.
            if (!password.Equals(retypedPassword))
            {
                errorLabel.Value.GetComponent<UILabel>().text = "Mật khẩu xác nhận không đúng";
                errorLabel.Value.SetActive(true);
                if (failEvent != null)
                {
                    Fsm.Event(failEvent);
                }
                // Finish is called after the event so the action ends even when failEvent is null.
                Finish();
                return;
            }
            errorLabel.Value.SetActive(false);
			service = "ConfirmAndRecoverPassword2";
			WWWForm form = new WWWForm();
			form.AddField("accountName", gameState.userInfo.accountName);
			form.AddField("password", password);
			form.AddField("otpCode", otp);
			web = new WWW(ws + service, form);
        }
        catch (System.Exception)
        {

        }
    }

    protected string CheckAndGetInput(FsmGameObject input, string message)
    {
        string val = input.Value.GetComponent<UIInput>().value;
        if (val.Equals(string.Empty))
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
        return val;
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
    /// Success only raises successEvent. The contents of the reply are not read.
    /// </summary>
    protected override void ProcessSuccessResult(IDictionary result)
    {
        Fsm.Event(successEvent);
    }
}
