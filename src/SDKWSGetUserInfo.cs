/*
 * Refreshes the player's three chip balances from GetUserMoney, passing the serviceId and session
 * token as path segments, and raises successEvent on the configured successTarget.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSGetUserInfo : SDKWSBase
{
    [RequiredField]
    public FsmEventTarget successTarget;

    [RequiredField]
    public FsmEvent successEvent;

    public override void OnEnter()
    {
        service = "GetUserMoney/" + gameState.serviceId + "/" + gameState.userInfo.token;
        base.OnEnter();
    }
    
    protected override void ProcessIOError(string error)
    {
        // The failure paths only log, so on error the FSM receives no event from this action.
        Debug.Log("ProcessIOError");
    }
    
    protected override void ProcessErrorResult(int code, string message)
    {
        Debug.Log("ProcessErrorResult: " + message);
    }
    
    protected override void ProcessEmptyResult()
    {
        Debug.Log("ProcessEmptyResult");
    }
    
    protected override void ProcessSuccessResult(IDictionary result)
    {
        // Each value goes through ToString and long.Parse, so a missing key or a non-numeric value
        // throws before successEvent is sent.
        gameState.userInfo.chips = long.Parse(result["chips"].ToString());
        gameState.userInfo.acc1Chips = long.Parse(result["acc1Chips"].ToString());
        gameState.userInfo.acc2Chips = long.Parse(result["acc2Chips"].ToString());
        Fsm.Event(successTarget, successEvent);
    }
}
