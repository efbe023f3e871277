using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Lobby")]
public class LobbyBeforeJoinRoom : ActionBase
{
	// Show message if clicked login button
	[RequiredField]
	public FsmGameObject callbackFsm;

    // Enter room if logged in
    [RequiredField]
    public FsmEvent loggedInEvent;

    /// <summary>
    /// If logged out, asks for confirmation and lets the callback FSM handle the answer; if logged
    /// in, sends loggedInEvent.
    /// </summary>
    public override void OnEnter()
	{
		base.OnEnter();
		if(!gameState.isLoggedIn)
		{
			// The callback object needs a PlayMakerFSM, since the message box sends its accept or
			// decline event there.
			MessageBox.ShowConfirmation("Bạn chưa đăng nhập vào game. Đăng nhập bây giờ?", callbackFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
		}
		else
		{
			Fsm.Event(loggedInEvent);
		}

		Finish();
	}
}
