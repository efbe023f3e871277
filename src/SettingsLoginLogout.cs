/*
 * Handles the login/logout button. Logging in sets auto-login and moves on at once. Logging out
 * takes two entries: the first asks for confirmation and sets isConfirmed, and a later entry with
 * the flag set logs out, clears the flag and turns auto-login off.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SettingsLoginLogout : ActionBase {
    [RequiredField]
    public FsmEvent leaveRoomEvent;
    [RequiredField]
    public FsmEvent refreshLobbyEvent;
    [UIHint(UIHint.Variable)]
    [RequiredField]
    public FsmBool isConfirmed;

    public override void OnEnter() {
        base.OnEnter();

        Debug.Log("gameState.roomId: " + gameState.roomId);
        Debug.Log("isConfirmed.Value: " + isConfirmed.Value);
        // When not logged in, entering only turns auto-login on and hands off through the room or
        // lobby event.
        if (!gameState.isLoggedIn) {
            Debug.Log("gameState.roomId: " + gameState.roomId);
            PlayerPrefs.SetInt("settings/autoLogin", 1);
            // Any roomId other than -1 takes leaveRoomEvent, and -1 takes refreshLobbyEvent. The
            // logout branch below chooses the same way.
            if (gameState.roomId != -1) {

                Fsm.Event(leaveRoomEvent);
            } else {
                Fsm.Event(refreshLobbyEvent);
            }
        } else {
            if (!isConfirmed.Value) {
                // The flag is set before the confirmation appears, so the next entry into this
                // state performs the logout.
                isConfirmed.Value = true;
                MessageBox.ShowConfirmation("Bạn có chắc chắn muốn đăng xuất không?", Fsm);
            } else {
                SDKWSBase.Logout(gameState.serviceId, gameState.userInfo.token);
                isConfirmed.Value = false;
                gameState.isLoggedIn = false;
                PlayerPrefs.SetInt("settings/autoLogin", 0);
                if (gameState.roomId != -1) {
                    Fsm.Event(leaveRoomEvent);
                } else {
                    Fsm.Event(refreshLobbyEvent);
                }
            }
        }

        Finish();
    }
}
