/*
 * Resets the send-star form each time the state is entered. The four text inputs are emptied, the
 * error label is blanked and hidden, and the five summary labels are cleared before the action
 * finishes. Nothing is read back, so the order of the resets does not matter.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKAwardResetSendStar : FsmStateAction
{	
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject accountInput;

	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject numberInput;

	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject passwordInput;

	[CheckForComponent( typeof( UIInput ) )]
    [RequiredField]
    public FsmGameObject descriptionInput;

	[CheckForComponent( typeof( UILabel ))]
	[RequiredField]
	public FsmGameObject errorLabel;

	[CheckForComponent( typeof( UILabel ))]
	public FsmGameObject errorLabel2;

	/// <summary>
	/// These are plain UILabel references set in the inspector rather than FSM variables, and they
	/// are cleared directly.
	/// </summary>
	public UILabel accountLabel;
	public UILabel numberLabel;
    public UILabel descriptionLabel;
    public UILabel realStar;
    public UILabel fee;
	
	public	override void OnEnter()
	{
		base.OnEnter();
		
		accountInput.Value.GetComponent< UIInput >().value = string.Empty;
		numberInput.Value.GetComponent< UIInput >().value = string.Empty;
		passwordInput.Value.GetComponent< UIInput >().value = string.Empty;
        descriptionInput.Value.GetComponent< UIInput >().value = string.Empty;
		errorLabel.Value.GetComponent< UILabel >().text = string.Empty;
		errorLabel.Value.SetActive( false );
		// The second error label has no RequiredField, so it is touched only when one is assigned.
		if( errorLabel2.Value != null )
		{
			errorLabel2.Value.GetComponent< UILabel >().text = string.Empty;
			errorLabel2.Value.SetActive( false );
		}
		
		accountLabel.text = string.Empty;
		numberLabel.text = string.Empty;
        descriptionLabel.text = string.Empty;
		realStar.text = string.Empty;
		fee.text = string.Empty;
		
		Finish();
	}
}
