/*
 * Finishes right after the base entry and does no work of its own.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;

[ActionCategory("Lobby")]
public class LobbyDestroyScreen : ActionBase
{
    public override void OnEnter()
    {
		base.OnEnter();

		Finish();
	}
}
