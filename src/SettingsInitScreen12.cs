/*
 * Fills the settings screen from login state. Logged-in users see their display name, a logout
 * label and four enabled account buttons tinted colorEnable. Otherwise the screen shows a
 * placeholder name and a login label, with those four buttons disabled and tinted colorDisable.
 * The sound icon follows the stored sound setting.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class SettingsInitScreen12 : ActionBase 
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
	
	[RequiredField]
	public FsmGameObject sellCoin;
	
	[RequiredField]
	public FsmGameObject soundIcon;
	
	/// <summary>
	/// Label tints for the four account buttons; set both in the inspector, since Color defaults to
	/// transparent black.
	/// </summary>
	public Color colorEnable;
	public Color colorDisable;

	public override void OnEnter()
	{
		base.OnEnter();
		if(gameState.isLoggedIn)
		{
			// Each button object needs both a UILabel and a UIButton; the components are fetched
			// again on every entry.
			accountName.Value.GetComponent<UILabel>().text = gameState.userInfo.displayName;
			login.Value.GetComponent<UILabel>().text = "Đăng xuất";
			
			transferHistory.Value.GetComponent<UILabel>().color = colorEnable;
			transferHistory.Value.GetComponent<UIButton>().isEnabled = true;
			
			exchangeCoin.Value.GetComponent<UILabel>().color = colorEnable;
			exchangeCoin.Value.GetComponent<UIButton>().isEnabled = true;
			
			tradeHistory.Value.GetComponent<UILabel>().color = colorEnable;
			tradeHistory.Value.GetComponent<UIButton>().isEnabled = true;
			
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
			
			sellCoin.Value.GetComponent<UILabel>().color = colorDisable;
			sellCoin.Value.GetComponent<UIButton>().isEnabled = false;
		}
		
		// A missing settings/sound key defaults to 1, so sound shows as on until another value is
		// stored.
		soundIcon.Value.GetComponent<UISprite>().spriteName = PlayerPrefs.GetInt("settings/sound", 1) == 1 ? "sound-on" : "sound-off"; 
		Finish();
	}
}
