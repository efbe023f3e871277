/*
 * Prepares the lobby: seeds first-run free-play values in PlayerPrefs, fills the free room's bet
 * and jackpot, and shows either the account widgets or the login and register buttons by login
 * state. It also applies the saved sound setting and fires loginEvent when auto-login is on and
 * nobody is logged in.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;

[ActionCategory("Lobby")]
public class LobbyInitScreen : ActionBase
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
	public FsmGameObject charge;
	
	public FsmEvent loginEvent;
	
    public override void OnEnter()
    {
		base.OnEnter();
		
		DoInitScreen();

		Finish();
	}
	
	protected void DoInitScreen()
	{
		// The -1 default marks a first run, because no free/chips key exists yet; later runs keep
		// whatever values were stored.
		if(PlayerPrefs.GetInt("free/chips", -1) == -1)
		{
			// Init for free user
			PlayerPrefs.SetInt("free/chips", 100000000);
			PlayerPrefs.SetString("free/bet", "[1]");
			PlayerPrefs.SetInt("free/freeSpins", 0);
			PlayerPrefs.SetInt("free/jackpot", 50000000);
			PlayerPrefs.SetInt("free/spins", 0);
		}
		
		// Update free room
		gameState.roomInfo[0].bet = 10000;
		// Room 0 is the free room; its jackpot comes from PlayerPrefs, so it persists between
		// runs.
		gameState.roomInfo[0].jackpot = PlayerPrefs.GetInt("free/jackpot");
		
		if(gameState.isLoggedIn)
		{
			accountName.Value.GetComponent<UILabel>().text = gameState.userInfo.accountName;
			chip.Value.transform.Find("MoneyAmount Label").GetComponent<UILabel>().text = string.Empty;
		}
		
		accountName.Value.SetActive(gameState.isLoggedIn);
		login.Value.SetActive(!gameState.isLoggedIn);
		register.Value.SetActive(!gameState.isLoggedIn);
		chip.Value.SetActive(gameState.isLoggedIn);
		charge.Value.SetActive(gameState.isLoggedIn);

        // The stored sound setting, 1 by default, becomes the global listener volume.
        AudioListener.volume = (float)PlayerPrefs.GetInt("settings/sound", 1);
        //Login temp when not login
		if(!gameState.isLoggedIn && PlayerPrefs.GetInt("settings/autoLogin", 0) == 1 && loginEvent != null)
		{
			Fsm.Event(loginEvent);
		}

		Finish();
	}
}
