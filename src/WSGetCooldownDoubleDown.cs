/*
 * Works out whether the double-down period is open and how many seconds remain until that changes.
 * It stores the flag in the shared game state and the count in Second, then fires one of three
 * events. With onlyServerTime set (its initial value), the answer comes from the DoubleDownGetInfo
 * service. Otherwise free play (roomId 0) derives it from the local clock. Server errors fire
 * nothingEvent.
 */
using System;
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;

public class WSGetCooldownDoubleDown : WSBase 
{
	public FsmEvent trueEvent;
	public FsmEvent falseEvent;
	public FsmEvent nothingEvent;
	public FsmFloat Second;

	private bool onlyServerTime = true;
	
	public override void OnEnter ()
	{
		if (onlyServerTime) {
			service = "DoubleDownGetInfo";
			base.OnEnter ();
		}
		else if (gameState.roomId != 0) {
			service = "DoubleDownGetInfo";
			base.OnEnter ();
		}
		else {
			// Local hourly schedule: minutes 0–14 are open, counting to minute 15 (10:30 gives 900
			// − 630 = 270 s). Minutes 50–59 are closed and count to the hour. Other minutes are
			// closed and count to minute 50 (20:00 gives 3000 − 1200 = 1800 s).
			int minute  = DateTime.Now.Minute;
			if (minute < 15) {
				gameState.canDoubleDown = true;
				Second.Value = 900 -(DateTime.Now.Minute * 60 + DateTime.Now.Second);
				base.Fsm.Event (trueEvent);
			} else if (minute >= 50) {
				gameState.canDoubleDown = false;
				Second.Value = 3600 -(DateTime.Now.Minute * 60 + DateTime.Now.Second);
				base.Fsm.Event (falseEvent);
			} else {
				gameState.canDoubleDown = false;
				Second.Value = 3000 -(DateTime.Now.Minute * 60 + DateTime.Now.Second);
				base.Fsm.Event(nothingEvent);
			}
			base.Finish();
		}
	}
	
	protected override void ProcessErrorResult(int code , string message)
	{
		base.Fsm.Event(nothingEvent);
		base.Finish();
	}
	
	protected override void ProcessIOError(string error)
	{
		base.Fsm.Event(nothingEvent);
		base.Finish();
	}

	protected override void ProcessSuccessResult (IDictionary result)
	{
		// A positive finishIn means open now. Otherwise a startIn of 1 to 599 seconds fires
		// falseEvent. Anything else fires nothingEvent, still using startIn as the countdown.
		if (float.Parse(result ["finishIn"].ToString()) > 0.0f) {
			gameState.canDoubleDown = true;
			Second.Value = float.Parse(result ["finishIn"].ToString());
			base.Fsm.Event (trueEvent);
		}
		else if (int.Parse(result ["startIn"].ToString()) > 0 && int.Parse(result ["startIn"].ToString ()) < 600) {
			gameState.canDoubleDown = false;
			Second.Value = float.Parse(result ["startIn"].ToString());
			base.Fsm.Event (falseEvent);
		}
		else {
			gameState.canDoubleDown = false;
			Second.Value = float.Parse(result ["startIn"].ToString());
			base.Fsm.Event (nothingEvent);
		}

		base.Finish();

	}
}
