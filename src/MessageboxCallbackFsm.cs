/*
 * Runs when a box button is pressed: sends Accept or Decline to the stored callback FSM, if one is
 * set, and then hides the box.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Messagebox")]
public class MessageboxCallbackFsm : MessageBoxBase
{
	public enum PressedButton
	{
		/// <summary>
		/// The values reuse the button-mode constants, so Accept is 1 and Decline equals the
		/// two-button mode value 2.
		/// </summary>
		AcceptButton = BUTTON_ACCEPT, 
		DeclineButton = BUTTON_ACCEPT_DECLINE
	};
	
	[RequiredField]
	public PressedButton pressedButton;
	
	[RequiredField]
	public FsmGameObject box;
	
	public override void OnEnter()
	{
		base.OnEnter();
		if(callbackFsm != null)
		{
			switch(pressedButton)
			{
				case PressedButton.AcceptButton:
					callbackFsm.Event("MESSAGEBOX / Accept");
					break;
					
				case PressedButton.DeclineButton:
					callbackFsm.Event("MESSAGEBOX / Decline");
					break;
			}
		}
		
		box.Value.SetActive(false);
		Finish();
	}
}
