/*
 * For a logged-in user, shows the level text and a progress bar sized to point progress, and
 * requests the level-up screen when the reward array has more than one entry; when logged out it
 * only hides the level object.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;

[ActionCategory("Lobby")]
public class LobbyUpdateLevel : ActionBase
{
	[RequiredField]
	public FsmGameObject levelObject;
	
	[RequiredField]
	public FsmGameObject levelText;
	
	[RequiredField]
	public FsmGameObject levelProgress;
	
	[RequiredField]
	public FsmInt maxProgressValue = 246;
	
    public override void OnEnter()
    {
		base.OnEnter();
		DoUpdateScreen();
		Finish();
	}
	
	protected void DoUpdateScreen()
	{
		if(gameState.isLoggedIn)
		{
			levelObject.Value.SetActive(true);
			levelText.Value.GetComponent<UILabel>().text = "Cấp " + gameState.userInfo.level;
			// Width scales linearly up to maxProgressValue: 50 of 100 points with the default 246
			// gives a width of 123.
			levelProgress.Value.GetComponent<UISprite>().width = (int)((float)gameState.userInfo.currentPoint * maxProgressValue.Value / gameState.userInfo.requiredPoint);
			// Show level up screen
			if(gameState.userInfo.reward.Length > 1)
			{
				// The prefab name goes into the event data before the broadcast; that is the field
				// MainCreateScreen reads its resource name from.
				Fsm.EventData.StringData = "InGame - LevelUp";
				PlayMakerFSM.BroadcastEvent("MACHINE / Create Screen");
			}
		}
		else
		{
			levelObject.Value.SetActive(false);
		}
	}
}
