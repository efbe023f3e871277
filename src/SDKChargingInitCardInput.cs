/*
 * Prepares the card top-up form. Placeholders are set once in Awake, and each entry clears both
 * inputs, hides the error label and records the card type passed in the event string data.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKChargingInitCardInput : FsmStateAction
{
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject serialInput;
	
	[CheckForComponent( typeof( UIInput ) )]
    [RequiredField]
    public FsmGameObject pinInput;
	
	[CheckForComponent( typeof( UILabel ))]
	[RequiredField]
	public FsmGameObject errorLabel;

    [RequiredField]
    public FsmString selectedCard;

	public override void Awake()
	{
		base.Awake();
		
		serialInput.Value.GetComponent< UIInput >().defaultText = "Số serial thẻ";
		pinInput.Value.GetComponent< UIInput >().defaultText = "Mật mã thẻ";
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		serialInput.Value.GetComponent< UIInput >().value = string.Empty;
		pinInput.Value.GetComponent< UIInput >().value = string.Empty;
		
		errorLabel.Value.SetActive( false );
        // The card type is kept in selectedCard so the choice survives after the event data
        // changes.
        selectedCard.Value = Fsm.EventData.StringData;
		Finish();
	}
}
