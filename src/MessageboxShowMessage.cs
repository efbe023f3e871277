/*
 * Copies the stored title and message into the labels, shows the button row that matches the
 * stored mode, and then activates the child named Box.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Messagebox")]
public class MessageboxShowMessage : MessageBoxBase
{
	public FsmGameObject titleText;
	
	[RequiredField]
	public FsmGameObject messageText;
	
	[RequiredField]
	public FsmGameObject acceptButton;
	
	[RequiredField]
	public FsmGameObject acceptDeclineButton;
	
	public override void OnEnter()
	{
		base.OnEnter();
		// The title label is optional; when none is assigned, the title is skipped.
		if(titleText.Value != null)
		{
			titleText.Value.GetComponent<UILabel>().text = messageTitle;
		}
		messageText.Value.GetComponent<UILabel>().text = messageContent;
		acceptButton.Value.SetActive(buttons == BUTTON_ACCEPT);
		acceptDeclineButton.Value.SetActive(buttons == BUTTON_ACCEPT_DECLINE);
		
		Owner.transform.Find("Box").gameObject.SetActive(true);
		Finish();
	}
}
