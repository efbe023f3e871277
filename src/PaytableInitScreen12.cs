/*
 * Sets the paytable background from the bonus texture at index roomId - 1 and fires isDone, or
 * fires isFail when that texture is missing.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class PaytableInitScreen12 : ActionBase {

	[RequiredField]
	public UITexture Background;
	
	public FsmEvent isDone;
	
	public FsmEvent isFail;

	public override void OnEnter () 
	{
		base.OnEnter();
		
		if(gameState.BonusTextures[gameState.roomId - 1 ] == null )
		{
			Fsm.Event(isFail);
		}
		else
		{
		
			Background.mainTexture = gameState.BonusTextures[gameState.roomId - 1];
		
			Fsm.Event(isDone);
		}
		
		Finish();
	}

}
