/*
 * Prepares the login form. Placeholders are set once in Awake, and each entry refills the account
 * name from the saved "username" preference and the password from the GameState instance, then
 * hides the error label.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKLoginInitScreen : FsmStateAction
{
	[CheckForComponent( typeof( UIInput ) )]
    [RequiredField]
	public FsmGameObject accountNameInput;
	
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject passwordInput;
	
	[CheckForComponent( typeof( UILabel ))]
	[RequiredField]
	public FsmGameObject errorLabel;
	
	public override void Awake()
	{
		base.Awake();
		
		accountNameInput.Value.GetComponent< UIInput >().defaultText = "Tên tài khoản";
        passwordInput.Value.GetComponent< UIInput >().defaultText = "Mật khẩu";
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		// Falls back to an empty string when no username has been saved.
		accountNameInput.Value.GetComponent< UIInput >().value = PlayerPrefs.GetString( "username", string.Empty );
		passwordInput.Value.GetComponent< UIInput >().value = GameState.GetInstance().password;
		
		errorLabel.Value.SetActive( false );
		Finish();
	}
}
