/*
 * PlayMaker action that shows the inbox indicator only when there are unread messages. It sets the
 * indicator's label to the count, capped so that 100 or more reads 99*.
 */
using UnityEngine;
using AppLauncher;
using HutongGames.PlayMaker;

public class LobbyUpdateInboxCount : ActionBase {

	[RequiredField]
	public GameObject inboxIndicatorObj;
	
	public override void OnEnter()
	{
		base.OnEnter();
		inboxIndicatorObj.SetActive(WSCheckNewUserMessages.newMessages > 0);
		inboxIndicatorObj.GetComponentInChildren<UILabel>().text = (WSCheckNewUserMessages.newMessages >= 100 ? "99*" : WSCheckNewUserMessages.newMessages.ToString());
		Finish();
	}
}
