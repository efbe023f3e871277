/*
 * Enters a slot room. Room 0 and room 11 are set up locally as free play with fixed chips, bet,
 * jackpot and all lines, saved under free/ keys in PlayerPrefs, and succeed at once. Any other
 * room calls JoinSlots, and ProcessSuccessResult stores the server's room data. The local paths
 * end with Finish; the server path fires successEvent only on success.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;

public class WSJoinRoom : WSBase 
{
	[RequiredField]
	public FsmInt roomId;
	[RequiredField]
	public FsmEvent successEvent;
		
	public override void OnEnter()
	{
		if (roomId.Value != 0) {
			// Room 11 is given the same local free-play defaults as room 0, with no server join:
			// 100,000,000 chips, bet 10,000, jackpot 50,000,000 and all 15 lines.
			if (roomId.Value == 11) {
				gameState.userInfo.chips = 100000000;
				PlayerPrefs.SetInt("free/chips",100000000);
				gameState.userInfo.coins = 0;
				gameState.roomId = GameState.ConvertRoomIdToUI(roomId.Value);
				gameState.roomInfo[gameState.roomId].bet = 10000;
				gameState.roomInfo[gameState.roomId].jackpot = 50000000;
				PlayerPrefs.SetInt("free/jackpot",50000000);
				gameState.betLinesText = "[1,2,3,4,5,6,7,8,9,10,11,12,13,14,15]";
				PlayerPrefs.SetString("free/bet","[1,2,3,4,5,6,7,8,9,10,11,12,13,14,15]");
				// The list is decoded from betLinesText so the text and the list describe the same
				// lines.
				gameState.betLines = Procurios.Public.JSON.JsonDecode (gameState.betLinesText) as ArrayList;
				gameState.userInfo.freeSpins = 0;
				PlayerPrefs.SetInt("free/freeSpins", 0);
				base.Fsm.Event (successEvent);
				base.Finish();
				return;
			}
			service = "JoinSlots/" + gameState.userInfo.token + "/" + roomId.Value;
			base.OnEnter ();
		}
		else {
			gameState.userInfo.chips = 100000000;
			PlayerPrefs.SetInt("free/chips",100000000);
			gameState.userInfo.coins = 0;
			// Room 0 is converted with ConvertRoomIdToUI, while server rooms are mapped by the
			// switch in ProcessSuccessResult.
			gameState.roomId = GameState.ConvertRoomIdToUI (roomId.Value);
			gameState.roomInfo[gameState.roomId].bet = 10000;
			gameState.roomInfo[gameState.roomId].jackpot = 50000000;
			PlayerPrefs.SetInt("free/jackpot",50000000);
			gameState.betLinesText = "[1,2,3,4,5,6,7,8,9,10,11,12,13,14,15]";
			PlayerPrefs.SetString("free/bet","[1,2,3,4,5,6,7,8,9,10,11,12,13,14,15]");
			gameState.betLines = Procurios.Public.JSON.JsonDecode (gameState.betLinesText) as ArrayList;
			gameState.userInfo.freeSpins = 0;
			PlayerPrefs.SetInt("free/freeSpins", 0);
			base.Fsm.Event(successEvent);
			base.Finish();
		}
	}

	protected override void ProcessSuccessResult (IDictionary result)
	{
		// Server room ids map to local indexes: 301 goes to 11, 101–103 to 4–6 and 201–204 to
		// 7–10. Any other id is used as is.
		switch (roomId.Value) {
				case 301:
						gameState.roomId = 11;
						break;
				case 101:
						gameState.roomId = 4;
						break;
				case 102:
						gameState.roomId = 5;
						break;
				case 103:
						gameState.roomId = 6;
						break;
				case 201:
						gameState.roomId = 7;
						break;
				case 202:
						gameState.roomId = 8;
						break;
				case 203:
						gameState.roomId = 9;
						break;
				case 204:
						gameState.roomId = 10;
						break;
				default:
						gameState.roomId = roomId.Value;
						break;
		}
		IDictionary temp = (IDictionary)result ["slotsInfo"];
		gameState.roomInfo[gameState.roomId].bet = int.Parse( temp["bet"].ToString());
		gameState.roomInfo[gameState.roomId].jackpot = int.Parse (temp["jackpot"].ToString());
		temp = (IDictionary)result["userInfo"];
		gameState.betLines = (ArrayList)temp["betLines"];
		// betLinesText is rebuilt as an array string from the list, so [1, 5, 9] gives "[1,5,9]".
		// The list must hold at least one entry.
		gameState.betLinesText = "[" + gameState.betLines[0].ToString();
		for (int i=1;i<gameState.betLines.Count;i++) {
						gameState.betLinesText += "," + gameState.betLines[i].ToString();
		}
		gameState.betLinesText += "]";
		gameState.userInfo.freeSpins = int.Parse(temp["freeSpins"].ToString());
		base.Fsm.Event(successEvent);
	}
}
