/*
 * Logs in by posting serviceId, secretKey, account name and password to Login2. The password is
 * kept in a field between OnEnter and the reply so it can be copied to gameState.password on
 * success. The flag in the reply picks the outcome: values 10 and 11 raise successVerifyEvent
 * without storing a session. Any other value stores the session and profile fields, calls
 * DeltaDNAManager.StartAnalytic and raises successEvent.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSLogin2 : SDKWSBase {
    [CheckForComponent(typeof (UIInput))]
    [RequiredField]
    public FsmGameObject accountNameInput;

    [RequiredField]
    [CheckForComponent(typeof (UIInput))]
    public FsmGameObject passwordInput;

	[CheckForComponent(typeof (UILabel))]
    [RequiredField]
    public FsmGameObject errorLabel;

    [RequiredField]
    public FsmEvent successEvent;
    
    /// <summary>
    /// Raised instead of successEvent when the reply's flag is 10 or 11. Neither of those paths
    /// sets a session token.
    /// </summary>
    public FsmEvent successVerifyEvent;

    public FsmEvent failEvent;
	private string password;

    public override void OnEnter()
    {
        string accountName = accountNameInput.Value.GetComponent<UIInput>().value.Trim();
        if (accountName.Equals(string.Empty))
        {
            errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa nhập tên đăng nhập";
            errorLabel.Value.SetActive(true);
            if (failEvent != null)
            {
                Fsm.Event(failEvent);
            }
            Finish();
            return;
        }

        // Stored on the instance rather than in a local variable so ProcessSuccessResult can still
        // reach it when the reply arrives.
        this.password = passwordInput.Value.GetComponent<UIInput>().value;
        if (password.Equals(string.Empty))
        {
            errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa nhập mật khẩu đăng nhập";
            errorLabel.Value.SetActive(true);
            if (failEvent != null)
            {
                Fsm.Event(failEvent);
            }
            Finish();
            return;
        }
        errorLabel.Value.SetActive(false);
        service = "Login2";
		WWWForm form = new WWWForm();
		form.AddField("serviceId", gameState.serviceId);
		form.AddField("secretKey", gameState.serviceKey);
		form.AddField("accountName", accountName);
		form.AddField("password", password);
		web = new WWW(ws + service, form);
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
		// userName, phone and the password are stored on every success before the flag is checked,
		// so the verify path has them too.
		gameState.userInfo.accountName = result["userName"].ToString();
		gameState.userInfo.phone = result["phone"].ToString();
		int flag = int.Parse(result["flag"].ToString());
		PlayerPrefs.SetString ("username", gameState.userInfo.accountName);
		gameState.password = this.password;
		if (flag == 10) {
			Fsm.Event(successVerifyEvent);
		}else if (flag == 11) {
			Fsm.Event(successVerifyEvent);
		}
		else {
			gameState.userInfo.token = result["sessionId"].ToString();
			gameState.userInfo.accessId = result["accessId"].ToString();
            gameState.userInfo.displayName = result["displayName"].ToString();
			gameState.userInfo.accountId = int.Parse(result["userId"].ToString());
			gameState.userInfo.accountIP = result["ipAddress"].ToString();
			// email is optional in the reply. The other keys in this branch are required and throw
			// if absent.
			if (result.Contains ("email"))
				gameState.userInfo.email = result["email"].ToString();
			DeltaDNAManager.StartAnalytic(result["userId"].ToString(), gameState.userInfo.token);
			Fsm.Event(successEvent);
		}
	}
}
