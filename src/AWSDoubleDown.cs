/*
 * A PlayMaker action that settles a double-down bet on the last win, either locally or through a
 * server request. When roomId is 0 it takes the last win back out of chips, advances a round
 * counter kept in PlayerPrefs, rolls a 70 percent chance of doubling, and fires winEvent or
 * loseEvent. Otherwise it builds a JSON body for service "201/dd" and passes it to the base
 * class's OnEnter. The result callbacks store the new ddId and win, then fire winEvent or
 * loseEvent; the error callbacks fire failEvent. Each outcome also sets ZRotation from the range
 * that Choice and the result select.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using HutongGames.PlayMaker;

#region AWS
#endregion

public class AWSDoubleDown : AWSActionBase
{
	[RequiredFieldAttribute]
	public FsmString Choice;

	[RequiredFieldAttribute]
	public FsmString WinChip;

	[RequiredFieldAttribute]
	public FsmInt Round;

	[RequiredFieldAttribute]
	public FsmFloat ZRotation;  
	
	[RequiredFieldAttribute]
	public FsmEvent winEvent;
	
	[RequiredFieldAttribute]
	public FsmEvent loseEvent;
	
	[RequiredFieldAttribute]
	public FsmEvent failEvent;

	private int _choice;
	private int[] _zPig = new int[] { 5, 10, 15, 20, 25, 30, 35 };
	private int[] _zLobster = new int[] { 50, 55, 60, 65, 70, 75, 80, 85 };
	
	public override void OnEnter() {
		if (gameState.roomId == 0) { //offline mode
			// The last win is staked again, so it leaves chips first and a win adds back double.
			// For example, chips 1000 with lastWinChip 100 drop to 900, and a win makes
			// lastWinChip 200 and chips 1100.
			gameState.userInfo.chips -= gameState.lastWinChip;
			PlayerPrefs.SetInt ("free/chips", (int)(gameState.userInfo.chips));
			// PlayerPrefs.GetInt returns 0 for a missing key, so the first double-down is round 1.
			int roundDD = PlayerPrefs.GetInt ("RoundDD");
			Round.Value = roundDD + 1;
			PlayerPrefs.SetInt ("RoundDD", Round.Value);
			gameState.roundDoubleDown = Round.Value;

			// Integer Random.Range excludes the maximum and gives 0 to 99, so values below 70 win
			// 70 times in 100.
			int reward = UnityEngine.Random.Range (0, 100);
			if (reward < 70) {
				WinChip.Value = (gameState.lastWinChip * 2).ToString ();
				gameState.lastWinChip = (Int64)long.Parse (WinChip.Value);
				gameState.userInfo.chips += gameState.lastWinChip;
				PlayerPrefs.SetInt ("free/chips", (int)(gameState.userInfo.chips));
				if (Choice.Value == "Pig") {
					CalculateZRotation (true);
				} else {
					CalculateZRotation (false);
				}
				// The stake reported here is half of the new win, which is the win before
				// doubling.
				DeltaDNAManager.PlayerBetDoubleDown (gameState.roomId, Round.Value, gameState.lastWinChip / 2, gameState.lastWinChip, gameState.userInfo.chips);
				Fsm.Event (winEvent);
				Finish ();
			} else {
				// On a loss, each choice takes the other side's angle range.
				if (Choice.Value == "Pig") {
					CalculateZRotation (false);
				} else {
					CalculateZRotation (true);
				}
				DeltaDNAManager.PlayerBetDoubleDown (gameState.roomId, Round.Value, gameState.lastWinChip, 0, gameState.userInfo.chips);
				WinChip.Value = "0";
				gameState.lastWinChip = 0;
				Fsm.Event (loseEvent);
				Finish ();
			}
			
			Finish ();
		} else {
			service = "201/dd";
			int gameId = GameState.ConvertRoomIdToWS (gameState.roomId);
			Int64 amount = 0;
			// The round scales lastWinChip by 1, 2, 4 or 8 for rounds 1 to 4; any other round
			// leaves 0.
			switch (gameState.roundDoubleDown) {
			case 1:
				amount = gameState.lastWinChip;
				break;
			case 2:
				amount = gameState.lastWinChip * 2;
				break;
			case 3:
				amount = gameState.lastWinChip * 4;
				break;
			case 4:
				amount = gameState.lastWinChip * 8;
				break;
			}
			// ddId comes from the previous server result, which links this request to the ongoing
			// bet.
			string data1 = "{ \"userId\":\"" + gameState.userInfo.accountName + "\","
						+  "\"gameId\":\"" + gameId + "\","
						+  "\"ddId\":\"" + gameState.spinResult.ddId + "\","
						+  "\"amount\":\"" + gameState.lastWinChip + "\" }";

			Debug.Log("send: "+data1);

			UTF8Encoding encod = new UTF8Encoding();
			rawData = encod.GetBytes(data1);

			base.OnEnter();
		};//end if
	}
	
	/// <summary>
	/// Transport errors and server error codes are handled alike: log to DeltaDNA, show the
	/// message, fire failEvent.
	/// </summary>
	protected override void ProcessIOError(string error) {
		DeltaDNAManager.Error (gameState.roomId, error, DeltaDNAManager.ErrorAction.DOUBLEDOWN);
		MessageBox.ShowNotification (error);
		Fsm.Event(failEvent);
	}

	protected override void ProcessErrorResult(int code, string message) {
		DeltaDNAManager.Error (gameState.roomId, code, message, DeltaDNAManager.ErrorAction.DOUBLEDOWN);
		MessageBox.ShowNotification (message);
		Fsm.Event (failEvent);
	}

	protected override void ProcessSuccessResult(System.Collections.IDictionary result) {
		if (result != null) {
			// The server's ddId replaces the stored one for the next request. returnAmount becomes
			// the new win, and Round takes the current round before the counter advances.
			gameState.spinResult.ddId = result["ddId"].ToString();
			WinChip.Value = result["returnAmount"].ToString();
			DeltaDNAManager.PlayerBetDoubleDown(gameState.roomId, gameState.roundDoubleDown, gameState.lastWinChip, Int64.Parse(WinChip.Value), gameState.userInfo.chips);
			gameState.lastWinChip = Int64.Parse(WinChip.Value);
			Round.Value = gameState.roundDoubleDown;
			gameState.roundDoubleDown++;


			// A positive returnAmount is a win; zero counts as a loss.
			if (long.Parse(WinChip.Value) > 0) {
				if (Choice.Value == "Pig") {
					CalculateZRotation(true);
				} else {
					CalculateZRotation(false);
				}
				
				Fsm.Event(winEvent);
				Finish();
			} else {
				if (Choice.Value == "Pig") {
					CalculateZRotation(false);
				} else {
					CalculateZRotation(true);
				}
				Fsm.Event(loseEvent);
				Finish();
			}
		} else {
			Debug.Log ("Result null");
		}
		Finish();
   	}

	/// <summary>
	/// Integer Random.Range excludes the upper bound, so pig angles fall in 20 to 149 and the
	/// others in 200 to 349.
	/// </summary>
	private void CalculateZRotation(bool isPig) {
		if (isPig) {
			ZRotation.Value = UnityEngine.Random.Range(20, 150);
		} else {
			ZRotation.Value = UnityEngine.Random.Range(200, 350);
		}
	}
}
