/*
 * Fills in the settings screen from login state. A logged-in user gets their name and the enabled
 * colour and buttons on the account entries, and a guest gets placeholder text and disabled
 * entries. Chat is shown only when a room is set, and the sound icon comes from a saved
 * preference.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Settings3QActions")]
public class SettingsInitScreen3Q : ActionBase
{
	[RequiredField]
	public FsmGameObject accountName;

	[RequiredField]
	public FsmGameObject login;

	[RequiredField]
	public FsmGameObject transferHistory;

	[RequiredField]
	public FsmGameObject exchangeCoin;

	[RequiredField]
	public FsmGameObject tradeHistory;

	public FsmGameObject inbox;
	public FsmGameObject inboxIndicator;

	[RequiredField]
	public FsmGameObject sellCoin;

	[RequiredField]
	public FsmGameObject soundIcon;

	[RequiredField]
	public FsmGameObject chat;
   
	public Color colorEnable;
	public Color colorDisable;

	public override void OnEnter()
	{
		base.OnEnter();

		if(gameState.isLoggedIn)
		{
			accountName.Value.GetComponent<UILabel>().text = gameState.userInfo.displayName;
			login.Value.GetComponent<UILabel>().text = "Đăng xuất";
			
			transferHistory.Value.GetComponent<UILabel>().color = colorEnable;
			transferHistory.Value.GetComponent<UIButton>().isEnabled = true;
			
			exchangeCoin.Value.GetComponent<UILabel>().color = colorEnable;
			exchangeCoin.Value.GetComponent<UIButton>().isEnabled = true;
			
			tradeHistory.Value.GetComponent<UILabel>().color = colorEnable;
			tradeHistory.Value.GetComponent<UIButton>().isEnabled = true;

			// Inbox is optional, so it and its indicator are touched only when it is assigned.
			// inboxIndicator then has to be assigned as well.
			if(inbox.Value != null)
			{
				inbox.Value.GetComponent<UILabel>().color = colorEnable;
				inbox.Value.GetComponent<UIButton>().isEnabled = true;

				// The indicator is visible only when there are unread messages. Counts of 100 or
				// more show "99*", so 150 shows "99*" and 42 shows "42".
				inboxIndicator.Value.SetActive(WSCheckNewUserMessages.newMessages > 0);
				inboxIndicator.Value.GetComponent<UILabel>().text = (WSCheckNewUserMessages.newMessages >= 100) ? "99*" : WSCheckNewUserMessages.newMessages.ToString();
			}
			
			sellCoin.Value.GetComponent<UILabel>().color = colorEnable;
			sellCoin.Value.GetComponent<UIButton>().isEnabled = true;
		}
		else
		{
			accountName.Value.GetComponent<UILabel>().text = "TÀI KHOẢN";
			login.Value.GetComponent<UILabel>().text = "Đăng nhập";
			
			transferHistory.Value.GetComponent<UILabel>().color = colorDisable;
			transferHistory.Value.GetComponent<UIButton>().isEnabled = false;
			
			exchangeCoin.Value.GetComponent<UILabel>().color = colorDisable;
			exchangeCoin.Value.GetComponent<UIButton>().isEnabled = false;
			
			tradeHistory.Value.GetComponent<UILabel>().color = colorDisable;
			tradeHistory.Value.GetComponent<UIButton>().isEnabled = false;
			
			if(inbox.Value != null)
			{
				inbox.Value.GetComponent<UILabel>().color = colorDisable;
				inbox.Value.GetComponent<UIButton>().isEnabled = false;
				
				inboxIndicator.Value.SetActive(false);
			}
			
			sellCoin.Value.GetComponent<UILabel>().color = colorDisable;
			sellCoin.Value.GetComponent<UIButton>().isEnabled = false;
		}

		// A roomId of -1 hides the chat object, and any other room shows it.
		if(gameState.roomId == -1)
		{
			chat.Value.SetActive(false);
		}
		else
		{
			chat.Value.SetActive(true);
		}

		// When no sound preference is saved, the default is 1, so a first run shows "sound-on".
		soundIcon.Value.GetComponent<UISprite>().spriteName = PlayerPrefs.GetInt("settings/sound", 1) == 1 ? "sound-on" : "sound-off";

		Finish();
	}
}
