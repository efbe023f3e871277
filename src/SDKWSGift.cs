/*
 * Redeems a gift code through ApplyGiftCode. OnEnter trims the typed code, rejects an empty one
 * locally, and otherwise posts it with the serviceId and session token. Server and network
 * failures show their text in errorLabel and raise the optional failEvent. On success the granted
 * amount is reported along with the balance it implies, but the chip count in gameState is not
 * changed here.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSGift : SDKWSBase
{
    [RequiredField]
    [CheckForComponent(typeof (UIInput))]
    public FsmGameObject codeInput;

    [CheckForComponent(typeof (UILabel))]
    [RequiredField]
    public FsmGameObject errorLabel;

    public FsmEvent successEvent;

    /// <summary>
    /// This event is sent when there is an error or a failure from the server
    /// </summary>
    public FsmEvent failEvent;

    public override void OnEnter()
    {
        // Trimming first means a code made only of spaces counts as empty.
        string code = codeInput.Value.GetComponent<UIInput>().value.Trim();

        if (code.Equals(string.Empty))
        {
            errorLabel.Value.GetComponent<UILabel>().text = "Bạn chưa nhập mã";
            errorLabel.Value.SetActive(true);
            if (failEvent != null)
            {
                Fsm.Event(failEvent);
            }
            Finish();
            return;
        }
        
        service = "ApplyGiftCode";
        WWWForm form = new WWWForm();
        form.AddField("serviceId", gameState.serviceId);
        form.AddField("sessionId", gameState.userInfo.token);
        form.AddField("giftCode", code);
        web = new WWW(ws + service, form);
    }

    /// <summary>
    /// Returns the MD5 digest of data as lowercase hex: 16 bytes give 32 characters. ASCII encoding
    /// turns any non-ASCII character into a question mark before hashing.
    /// </summary>
    public static string CreateMD5(string data) {
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(data);
        byte[] hash = md5.ComputeHash(inputBytes);

        // convert byte array to hex string
        string hashValue = System.BitConverter.ToString(hash).Replace("-", string.Empty).ToLower();
        return hashValue;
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
        int amount = int.Parse(result["amount"].ToString());
        // The implied balance is chips plus amount: chips 500 and amount 100 report 600.
        DeltaDNAManager.GiftcodeReceived(amount, gameState.userInfo.chips + amount);

        if (successEvent != null)
        {
            Fsm.Event(successEvent);
        }
    }
}
