/*
 * Resets the chip exchange screen on state entry by hiding both the message label and the exchange
 * button, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class ExchangechipsInitScreen : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject messageText;

	[CheckForComponent(typeof(UIImageButton))]
	[RequiredField]
	public FsmGameObject exchangeButton;

	public override void OnEnter()
	{
		base.OnEnter();
		messageText.Value.SetActive(false);
		exchangeButton.Value.SetActive(false);
		Finish();
	}
}
