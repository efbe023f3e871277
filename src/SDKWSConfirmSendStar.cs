/*
 * Validates the star-transfer form, posts it to the TransferStar service and handles the outcome.
 * OnEnter reads the recipient, amount, transaction password and note through CheckAndGetInput.
 * That method throws on the first empty field, so the shared catch raises failEvent and finishes.
 * The parsed amount is kept in amountSend until ProcessSuccessResult runs, which uses it to report
 * the sender's remaining chips.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSConfirmSendStar : SDKWSBase
{
    [RequiredField]
    [CheckForComponent(typeof (UIInput))]
    public FsmGameObject accountInput;
    
    [CheckForComponent(typeof (UIInput))]
    [RequiredField]
    public FsmGameObject numberInput;

    [RequiredField]
    [CheckForComponent(typeof (UIInput))]
    public FsmGameObject passwordInput;

    [CheckForComponent(typeof (UIInput))]
    [RequiredField]
    public FsmGameObject descriptionInput;

    [RequiredField]
    [CheckForComponent(typeof (UILabel))]
    public FsmGameObject errorLabel;

    [RequiredField]
    public FsmEvent successEvent;

    [RequiredField]
    public FsmEvent failEvent;

    [RequiredField]
    public FsmGameObject callbackFsm;

    /// <summary>
    /// Amount parsed in OnEnter and read again in ProcessSuccessResult once the reply has arrived.
    /// </summary>
    private int amountSend;

    public override void OnEnter()
    {
        try
        {
            // Fields are checked in this order. The first empty one writes its own message and
            // skips the checks after it.
            string account = CheckAndGetInput(accountInput, "Bạn chưa nhập tài khoản người nhận");
            string number = CheckAndGetInput(numberInput, "Bạn chưa nhập số sao chuyển");
            string password = CheckAndGetInput(passwordInput, "Bạn chưa nhập mật khẩu giao dịch");
            string content = CheckAndGetInput(descriptionInput, "Bạn chưa nhập nội dung chuyển");
            // A non-numeric amount also throws here, so it ends in failEvent without any label
            // message being set.
            amountSend = int.Parse(number);
            errorLabel.Value.SetActive(false);
            service = "TransferStar";
            WWWForm form = new WWWForm();
            form.AddField("sessionId", gameState.userInfo.token);
            form.AddField("toUser", account);
            form.AddField("password2", password);
            form.AddField("amount", number);
            form.AddField("note", content);
            web = new WWW(ws + service, form);
        }
        catch (System.Exception)
        {
            Fsm.Event(failEvent);
            Finish();
        }
    }

    protected string CheckAndGetInput(FsmGameObject input, string message)
    {
        string val = input.Value.GetComponent<UIInput>().value;
        // Only an exactly empty value fails. Nothing is trimmed, so a value of spaces counts as
        // input.
        if (val.Equals(string.Empty))
        {
            errorLabel.Value.GetComponent<UILabel>().text = message;
            errorLabel.Value.SetActive(true);
            throw new UnityException();
        }
        return val;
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
        errorLabel.Value.SetActive(false);

        // The remaining balance is worked out locally, not read from the reply: chips 1000 and
        // amountSend 300 give 700.
        long chipsFrom = gameState.userInfo.chips - amountSend;
        string toUserId = result["toUserId"].ToString();
        DeltaDNAManager.PlayerTrade(amountSend, chipsFrom, toUserId);

        // The notification is tied to the FSM found on callbackFsm, and then successEvent is
        // raised on this FSM.
        SDKMessageBox.ShowNotification("Chuyển sao thành công.", callbackFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
        Fsm.Event(successEvent);
    }
}
