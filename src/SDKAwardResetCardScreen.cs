/*
 * Clears the shared event data and restores one highlighted button in each of the card and money
 * groups to its normal color, then finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKAwardResetCardScreen : FsmStateAction
{
	[CheckForComponent( typeof( UIButton ) )]
    [RequiredField]
	public FsmGameObject[] cardButtons;
	
    [RequiredField]
    [CheckForComponent( typeof( UIButton ) )]
    public FsmGameObject[] moneyButtons;	

	public override void OnEnter()
	{
		base.OnEnter();
		Fsm.EventData.IntData = 0;
		Fsm.EventData.StringData = string.Empty;
			
		ResetColor( cardButtons );
		ResetColor( moneyButtons );
		Finish();
	}


	protected void ResetColor( FsmGameObject[] buttons )
	{
		for( int i = 0; i < buttons.Length; i++ )
		{
			// A button is skipped unless its pressed color equals its default color; the first
			// match copies the default color of a neighbour (index 1 when i is 0, otherwise i - 1,
			// so i = 3 copies from 2), and the loop then stops.
			UIButton button = buttons[ i ].Value.GetComponent< UIButton >();
            if (button.pressed != button.defaultColor)
            {
                continue;
            }
			
            int newIndex = i <= 0 ? (i + 1) : (i - 1);
            button.defaultColor = buttons[newIndex].Value.GetComponent< UIButton >().defaultColor;
			button.UpdateColor( button.isEnabled );
			break;
		}
	}
}
