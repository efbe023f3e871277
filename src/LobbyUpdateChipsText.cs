/*
 * Tweens the owner's UILabelIncrement from 0 up to the user's current chips on each entry into the
 * state.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;

[ActionCategory("Lobby")]
public class LobbyUpdateChipsText : ActionBase
{
    public override void OnEnter()
    {
		base.OnEnter();
		Owner.GetComponent<UILabelIncrement>().TweenValue(0, gameState.userInfo.chips);
		Finish();
	}
}
