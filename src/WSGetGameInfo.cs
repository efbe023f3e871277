/*
 * Fetches jackpot figures for the slot rooms from GetGameInfo and copies them into the shared
 * gameState.roomInfo, then signals successTarget. The service name is set once in Awake. Errors
 * are ignored and send no event.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;

public class WSGetGameInfo : WSBase 
{
		[RequiredField]
		public FsmEventTarget successTarget;

		[RequiredField]
		public FsmEvent successEvent;
		
		private int count;

		public override void Awake ()
		{
				base.Awake ();
				service = "GetGameInfo";
		}

		protected override void ProcessIOError (string error)
		{
		
		}

		protected override void ProcessErrorResult (int code, string message)
		{
		
		}

		protected override void ProcessSuccessResult (IDictionary result)
		{
				count++;
				ArrayList list = result ["slotsInfo"] as ArrayList;
				// Server slot ids are converted to UI room indexes before indexing roomInfo, so
				// each id must map to an existing entry.
				for (int i = 0; i < list.Count; i++) {
						IDictionary data = list [i] as IDictionary;
						int roomId = int.Parse (data ["slotsId"].ToString ());
						roomId = GameState.ConvertRoomIdToUI (roomId);
						gameState.roomInfo [roomId].jackpot = int.Parse (data ["jackpot"].ToString ());
						// A null winner clears the winner's name and chips, so values from an
						// earlier reply do not linger.
						if (data ["winner"] != null) {
								IDictionary winJackpotData = data ["winner"] as IDictionary;
								gameState.roomInfo [roomId].nameWinjackpot = winJackpotData ["name"].ToString ();
								gameState.roomInfo [roomId].chipWinjackpot = int.Parse (winJackpotData ["win"].ToString ());
						} else {
								gameState.roomInfo [roomId].nameWinjackpot = string.Empty;
								gameState.roomInfo [roomId].chipWinjackpot = 0;
						}
				}
				base.Fsm.Event (successTarget, successEvent);
		}

}
