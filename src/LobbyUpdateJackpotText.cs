/*
 * Tweens the owner's jackpot label to the jackpot of the room selected by roomId.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;

[ActionCategory("Lobby")]
public class LobbyUpdateJackpotText : ActionBase
{
	[RequiredField]
	public FsmInt roomId;

	protected RoomInfo roomInfo;
	protected UILabelIncrement jackpot;

    public override void OnEnter()
    {
		base.OnEnter();
		// Room info and label are looked up once, so a later change to roomId does not select a
		// different room.
		if(jackpot == null)
		{
			roomInfo = gameState.roomInfo[roomId.Value];
			jackpot = Owner.GetComponent<UILabelIncrement>();
		}
		
		jackpot.TweenValue((long)roomInfo.jackpot);
		Finish();
	}
}
