/*
 * Logs in with the account name and password sent as escaped path segments of the Login service,
 * together with serviceId and serviceKey. OnEnter validates both fields locally and fails early
 * without any request. Otherwise the base call goes ahead with service set. A successful reply
 * fills the session fields of gameState.userInfo, passes userId and token to
 * DeltaDNAManager.StartAnalytic, and saves the user name in PlayerPrefs.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSLogin : SDKWSBase {
    [CheckForComponent(typeof (UIInput))]
    [RequiredField]
    public FsmGameObject accountNameInput;

    [RequiredField]
    [CheckForComponent(typeof (UIInput))]
    public FsmGameObject passwordInput;

    [RequiredField]
    [CheckForComponent(typeof (UILabel))]
    public FsmGameObject errorLabel;

    [RequiredField]
    public FsmEvent successEvent;

    public FsmEvent failEvent;

    public override void OnEnter()
    {
        // Only the name is trimmed. The password is used exactly as typed, so any spaces in it are
        // kept.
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
        string password = passwordInput.Value.GetComponent<UIInput>().value;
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
        // Escaping keeps each value in one segment. A password such as a/b is sent as a%2Fb and
        // does not add an extra path level.
        service = "Login/" + gameState.serviceId + "/" + gameState.serviceKey + "/" + System.Uri.EscapeDataString(accountName) + "/" + System.Uri.EscapeDataString(password);
        base.OnEnter();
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
        // All five keys must be present. A missing key or a non-numeric userId throws before
        // successEvent is raised.
        gameState.userInfo.token = result["sessionId"].ToString();
        gameState.userInfo.accessId = result["accessId"].ToString();
        gameState.userInfo.accountId = int.Parse(result["userId"].ToString());
        gameState.userInfo.accountName = result["userName"].ToString();
        gameState.userInfo.accountIP = result["ipAddress"].ToString();
        DeltaDNAManager.StartAnalytic(result["userId"].ToString(), gameState.userInfo.token);

        // Stored under the key username, the same key SDKWSLogin2 writes, so the value persists
        // between sessions.
        PlayerPrefs.SetString ("username", gameState.userInfo.accountName);
        Fsm.Event(successEvent);
    }
}
