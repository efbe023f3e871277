/*
 * For a logged-in user, requests the count of new messages, stores it in the static newMessages
 * and broadcasts NewMessageEvent. When logged out, it finishes without a request.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class WSCheckNewUserMessages : WSBase {
    [RequiredField]
    public FsmEvent NewMessageEvent;

    [HideInInspector]
    public static int newMessages;

    public override void OnEnter() {
        if (gameState.isLoggedIn) {

            service = "NewUserMessages/" + gameState.serviceId + "/" + gameState.userInfo.token;
            base.OnEnter();
        } else {

            Finish();
        }
    }
    /// <summary>
    /// Failures are silent here: no notification is shown, and the count keeps its previous value.
    /// </summary>
    protected override void ProcessIOError(string error) {
    }
    protected override void ProcessErrorResult(int code, string message) {
    }
    protected override void ProcessSuccessResult(object result) {
        // The reply is a bare number rather than an object, so it arrives in the object overload.
        newMessages = int.Parse(result.ToString());
        Fsm.BroadcastEvent(NewMessageEvent, true);
    }
}
