/*
 * Redeems a gift code against its own service root, wsGiftCode, instead of ws, with the serviceId,
 * token and code as path segments. It overrides OnUpdate to poll the request and route the reply.
 * Transport errors, empty bodies and negative status codes end in failEvent, with a message in
 * ErrorLabel where there is one. A non-negative code passes the status message, read as an amount,
 * to the string overload that fills Info. Every completed reply ends with Finish.
 */
using System;
using System.Collections;
using System.Globalization;
using HutongGames.PlayMaker;
using Procurios.Public;
using UnityEngine;

public class SDKWSGiftCode : SDKWSBase
{
	public const string wsGiftCode = "https://203.0.113.10:30000/GiftCode_Service.svc/";
    [RequiredField]
    public UILabel Info;
    [RequiredField]
    public UIInput GiftCodeInput;
    [RequiredField]
    public UILabel ErrorLabel;

    [RequiredField]
    public FsmEvent successEvent;

    /// <summary>
    /// This event is sent when there is an error or a failure from the server
    /// </summary>
    [RequiredField]
    public FsmEvent failEvent;

    public override void OnEnter()
    {
        // Clears any message left over from an earlier attempt before validating.
        ErrorLabel.text = string.Empty;
        ErrorLabel.gameObject.SetActive(false);
        if (GiftCodeInput.value == string.Empty)
        {
            ErrorLabel.text = "Bạn chưa nhập GiftCode";
            ErrorLabel.gameObject.SetActive(true);
            Fsm.Event(failEvent);
            Finish();
            return;
        }

        // The code is appended exactly as typed, without trimming.
        service = "UseGiftCode/" + gameState.serviceId + "/" + gameState.userInfo.token + "/" + GiftCodeInput.value;
		web = new WWW(wsGiftCode + service);
    }

    public override void OnUpdate()
    {
        // Runs each frame until the request reports done. web is only left unset when OnEnter
        // returned early.
        if (web != null && web.isDone)
        {
            if (web.error != null)
            {
                ProcessIOError(web.error);
            }
            else if (web.text.Equals(string.Empty))
            {
                ProcessEmptyResult();
            }
            else
            {
                object result = JSON.JsonDecode(web.text);
                if (result is IDictionary)
                {
                    // A dictionary reply must hold a status object with a code and a message. A
                    // code below zero is treated as a server error.
                    IDictionary status = (IDictionary)(result as IDictionary)["status"];
                    int code = int.Parse(status["code"].ToString());
                    if (code < 0)
                    {
                        ProcessErrorResult(code, status["message"].ToString());
                    }
                    else
                    {
                        // ToString yields a string, so this call picks the public string overload,
                        // not the IDictionary or object override.
                        ProcessSuccessResult(status["message"].ToString());
                    }
                }
                else
                {
                    // Replies that are not dictionaries go to the empty object override, so
                    // neither event is raised for them.
                    ProcessSuccessResult(result);
                }
            }
            Finish();
        }
    }

    protected override void ProcessIOError(string error)
    {
        ErrorLabel.text = error;
        ErrorLabel.gameObject.SetActive(true);
        Fsm.Event(failEvent);
    }

    protected override void ProcessErrorResult(int code, string message)
    {
        ErrorLabel.text = message;
        ErrorLabel.gameObject.SetActive(true);
        Fsm.Event(failEvent);
    }

    protected override void ProcessEmptyResult()
    {
        Fsm.Event(failEvent);
    }

    protected override void ProcessSuccessResult(IDictionary result)  
    {
    }

    protected override void ProcessSuccessResult(object result)
    {
    }

    public void ProcessSuccessResult(string result)
    {
		int amount = int.Parse(result);
        // el-GR groups digits with a period, so 1500000 shows as 1.500.000.
        Info.text = "Bạn đã nhận được " + amount.ToString("0,0", CultureInfo.CreateSpecificCulture("el-GR")) + " sao" +
            "\nVui lòng kiểm tra số dư sao của bạn!" +
            "\nLưu ý: Số dư tặng vào tài khoản thưởng.";
        Fsm.Event(successEvent);
    }
}
