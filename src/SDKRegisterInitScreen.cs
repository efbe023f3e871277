/*
 * Clears the five registration inputs and hides the error label each time the state is entered,
 * then finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKRegisterInitScreen : FsmStateAction
{
	[CheckForComponent( typeof( UIInput ) )]
    [RequiredField]
	public FsmGameObject accountNameInput;
	
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject emailInput;
	
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject phoneInput;
	
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject passwordInput;
	
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject retypedPasswordInput;
	
	[CheckForComponent( typeof( UILabel ))]
	[RequiredField]
	public FsmGameObject errorLabel;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		// Unlike the login screen, nothing is prefilled and no placeholders are set here.
		accountNameInput.Value.GetComponent< UIInput >().value = string.Empty;
		emailInput.Value.GetComponent< UIInput >().value = string.Empty;
		phoneInput.Value.GetComponent< UIInput >().value = string.Empty;
		passwordInput.Value.GetComponent< UIInput >().value = string.Empty;
		retypedPasswordInput.Value.GetComponent< UIInput >().value = string.Empty;
		
		errorLabel.Value.SetActive( false );
		Finish();
	}
}
