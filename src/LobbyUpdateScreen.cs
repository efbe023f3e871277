/*
 * Refreshes the lobby header for a logged-in user. It shows the trade button only when in-app
 * purchases are enabled, shows the display name or the account name, and tweens the chip label up
 * from 0. It also replaces the login and register buttons with the account widgets.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;

[ActionCategory("Lobby")]
public class LobbyUpdateScreen : ActionBase
{
	[RequiredField]
	public FsmGameObject accountName;
	
	[RequiredField]
	public FsmGameObject login;
	
	[RequiredField]
	public FsmGameObject register;
	
	[RequiredField]
	public FsmGameObject chip;
	
	[RequiredField]
	public FsmGameObject trade;
	
	[RequiredField]
	public FsmGameObject charge;
	
    public override void OnEnter()
    {
		base.OnEnter();
		
		DoUpdateScreen();
		
		Finish();
	}
	
	protected void DoUpdateScreen()
	{
		if (!gameState.enableIAP)
		{
			trade.Value.SetActive(false);
		}
		else
			trade.Value.SetActive(true);
			
			// Only the trade activation belongs to the else branch; this line and the ones below
			// run in both cases. An empty displayName falls back to accountName.
			accountName.Value.GetComponent<UILabel>().text = (gameState.userInfo.displayName != string.Empty ? gameState.userInfo.displayName : gameState.userInfo.accountName);
			chip.Value.transform.Find("MoneyAmount Label").gameObject.GetComponent<UILabelIncrement>().TweenValue(0, gameState.userInfo.chips);
			
			accountName.Value.SetActive(true);
			login.Value.SetActive(false);
			register.Value.SetActive(false);
			chip.Value.SetActive(true);
		
		Finish();
	}
}
