/*
 * Stores the chosen room id in game state; with in-app purchases disabled it also sets the user's
 * chips to 100000000.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Lobby")]
public class LobbyChooseRoom : ActionBase
{
	[RequiredField]
	public FsmInt roomId;
	
	public override void OnEnter()
	{
		base.OnEnter();
		gameState.roomId = roomId.Value;
		if (!gameState.enableIAP)
		{
			gameState.userInfo.chips = 100000000;
		}
		Finish();
	}
}
