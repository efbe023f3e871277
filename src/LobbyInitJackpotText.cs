/*
 * Clears the text of the UILabel on the owning game object, then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Lobby")]
public class LobbyInitJackpotText : FsmStateAction
{
	public override void OnEnter()
	{
		base.OnEnter();
		Owner.GetComponent<UILabel>().text = string.Empty;
		Finish();
	}
}
