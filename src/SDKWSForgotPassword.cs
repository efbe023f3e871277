/*
 * Starts password recovery for a typed account name by calling RecoverPassword2 with the name as a
 * path segment. On success it stores the userName and phone from the reply in gameState.
 * SDKWSForgotPassVerify later reads that account name from there. Empty input, network errors and
 * server errors all put text in errorLabel and raise the optional failEvent.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSForgotPassword : SDKWSBase
{
    [RequiredField]
    [CheckForComponent(typeof (UIInput))]
    public FsmGameObject accountNameInput;

    [CheckForComponent(typeof (UILabel))]
    [RequiredField]
    public FsmGameObject errorLabel;

    [RequiredField]
    public FsmEvent successEvent;

    public FsmEvent failEvent;
    private string accountName;

    public override void OnEnter()
    {
        try
        {
            // The name is trimmed after the empty check. CheckAndGetInput has already raised
            // failEvent and finished before it throws, so the catch below needs no action.
            accountName = CheckAndGetInput(accountNameInput, "Bạn chưa nhập tên tài khoản").Trim();
            errorLabel.Value.SetActive(false);
            // Escaping keeps the name in one path segment: a b/c becomes a%20b%2Fc.
            service = "RecoverPassword2/" + System.Uri.EscapeDataString(accountName);
            base.OnEnter();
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

    protected override void ProcessSuccessResult(IDictionary result)
    {
        // The userName from the server replaces the typed name, so later steps use the name as the
        // reply gives it.
        gameState.userInfo.accountName = result["userName"].ToString();
        gameState.userInfo.phone = result["phone"].ToString();
        Fsm.Event(successEvent);
    }
}
