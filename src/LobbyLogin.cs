/*
 * Finishes right after the base entry and does no login work here.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;

[ActionCategory("Lobby")]
public class LobbyLogin : ActionBase
{
	public override void OnEnter ()
	{
		base.OnEnter ();
		Finish ();
	}
}
