/*
 * Broadcasts a quit confirmation box whose Accept or Decline answer is sent as an event to the FSM
 * on callbackFsm's game object.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Lobby")]
public class LobbyConfirmQuit : FsmStateAction
{
	[RequiredField]
	public FsmGameObject callbackFsm;

	public override void OnEnter()
	{
		base.OnEnter();
		MessageBox.ShowConfirmation("Bạn có chắc chắn muốn thoát khỏi game không?", callbackFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
		Finish();
	}
}
