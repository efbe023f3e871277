/*
 * Sets the paytable background from the bonus texture for the current room and fires isDone, or
 * fires isFail when that texture is missing.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;

[ActionCategory("Paytable")]
public class PaytableInitScreen : ActionBase
{
	[RequiredField]
	public UITexture Background;
	
	public FsmEvent isDone;
	
	public FsmEvent isFail;
	
    public override void OnEnter()
    {
		base.OnEnter();
		
		// Room 0 uses index 2; every other room uses roomId - 1, so room 3 also maps to index 2.
		if (gameState.roomId == 0)
		{
			if (gameState.BonusTextures[2] == null)
			{
				Fsm.Event(isFail);
			}
			else
			{
				Background.mainTexture = gameState.BonusTextures[2];
				Fsm.Event(isDone);
			}
		}
		else
		{
			if (gameState.BonusTextures[gameState.roomId - 1] == null)
			{
				Fsm.Event(isFail);
			}
			else
			{
				Background.mainTexture = gameState.BonusTextures[gameState.roomId - 1];
				Fsm.Event(isDone);
			}
		}
		
		Finish();
	}
}
