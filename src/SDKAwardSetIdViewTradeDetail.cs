/*
 * Puts the label's text minus its first character into the event string data, so "#42" becomes
 * "42", then finishes.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKAwardSetIdViewTradeDetail : FsmStateAction
{
	[CheckForComponent( typeof( UILabel ) )]
	[RequiredField]
	public UILabel lbId;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		Fsm.EventData.StringData = lbId.text.Remove( 0, 1 );
		Finish();
	}
}
