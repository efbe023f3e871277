/*
 * PlayMaker action that shows a message box on state entry and finishes at once. It picks a
 * confirmation or a notification box from messageType, passes a title only when the title is not
 * empty, and hands MessageBox the callback object's FSM.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class CommonShowMessageBox : FsmStateAction
{
	public enum MessageType
	{
		Notification,
		Confirmation
	}

	public FsmString title;

	[RequiredField]
	public FsmString message;

	[RequiredField]
	public MessageType messageType;

	[CheckForComponent(typeof(PlayMakerFSM))]
	public FsmGameObject callbackFsm;

	public override void OnEnter()
	{
		base.OnEnter();
		// Stays null when no callback object is set, so the box is shown without an FSM to call
		// back.
		Fsm fsm = null;
		if (callbackFsm.Value != null)
		{
			fsm = callbackFsm.Value.GetComponent<PlayMakerFSM>().Fsm;
		}
		if (title.Value.Equals(string.Empty))
		{
			if (messageType == MessageType.Confirmation)
			{
				MessageBox.ShowConfirmation(message.Value, fsm);
			}
			else
			{
				MessageBox.ShowNotification(message.Value, fsm);
			}
		}
		else if (messageType == MessageType.Confirmation)
		{
			MessageBox.ShowConfirmation(title.Value, message.Value, fsm);
		}
		else
		{
			MessageBox.ShowNotification(title.Value, message.Value, fsm);
		}
		Finish();
	}
}
