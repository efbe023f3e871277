/*
 * Fetches client settings for Android, stores most of them in PlayerPrefs and may show a
 * new-version or notification message. OnEnter fixes the shared serviceId, which other requests
 * also put in their paths, then calls GetSettings2. ParseSettings turns the reply's name/value
 * records into a dictionary that ProcessSuccessResult reads key by key. Errors and empty replies
 * only fire finishEvent when it is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Procurios.Public;


public class WSGetSettings : WSBase 
{	
	
	public FsmEvent finishEvent;
	public FsmEvent notifyEvent;
	public FsmGameObject callbackFsm;

	[RequiredField]
	public FsmBool showNotification = true;

	public override void OnEnter ()
	{
		gameState.serviceId = "10002";
		service = "GetSettings2/"+gameState.serviceId+"/ANDROID/"+gameState.gameVersion;
		base.OnEnter ();
	}

	protected override void ProcessIOError (string error)
	{
		if (finishEvent != null) {
			base.Fsm.Event(finishEvent);
		}
	}

	protected override void ProcessErrorResult (int code , string message)
	{
		if (finishEvent != null) {
			base.Fsm.Event(finishEvent);
		}
	}

	protected override void ProcessEmptyResult ()
	{
		if (finishEvent != null) {
			base.Fsm.Event(finishEvent);
		}
	}

	protected override void ProcessSuccessResult (IDictionary result)
	{
		// Each key read below without a Contains check must be present. The dictionary's
		// non-generic indexer gives null for a missing key, and ToString then throws.
		result = ParseSettings (result ["settings"] as IList);
		PlayerPrefs.SetString ("cardCRates", result ["cardChargingRates"].ToString ());
		PlayerPrefs.SetString ("smsCRates", result ["smsChargingRates"].ToString ());
		PlayerPrefs.SetString ("smsCSyntax", result ["smsChargingSyntax"].ToString ());
		PlayerPrefs.SetString ("awardCRates", result ["awardCardRates"].ToString ());
		PlayerPrefs.SetString ("awardBRates", result ["awardBankRates"].ToString ());
		PlayerPrefs.SetString ("versionUrl", result ["versionUrl"].ToString ());
		PlayerPrefs.SetString ("versionLink", result ["versionLink"].ToString ());
		PlayerPrefs.SetString ("startUpAds", result ["startUpAds"].ToString ());
		PlayerPrefs.SetString ("agentList", result ["agentList"].ToString ());
		// urlLocal becomes 0 when the pay table URL changed and was saved again, and 1 when it
		// matches the saved one.
		if (PlayerPrefs.GetString("payTableUrl") != result["payTableUrl"].ToString()) {
			PlayerPrefs.SetString ("payTableUrl", result ["payTableUrl"].ToString ());
			PlayerPrefs.SetInt ("urlLocal", 0);
		} else {
			PlayerPrefs.SetInt ("urlLocal", 1);
		}

		if (result.Contains ("enableIAP")) {
			gameState.enableIAP = int.Parse(result["enableIAP"].ToString()) == 1;
		}

		PlayerPrefs.SetString ("hotline", result["lobbyContact"].ToString ());
		PlayerPrefs.SetString ("lobbyEvents", result ["lobbyEvents"].ToString ());
		PlayerPrefs.SetString ("vqsResources", result ["vqsResources"].ToString ());
		if (showNotification.Value) {
			if (result.Contains ("version")) {
				int version = int.Parse (result ["version"].ToString ());
				string message = result ["versionMessage"].ToString ();
				int versionRequire = int.Parse (result ["versionRequire"].ToString ());
				// A newer server version takes precedence over a plain notification.
				// versionRequire is placed in the event data for the callback FSM to read.
				if (version > gameState.gameVersion) {
					Fsm.EventData.IntData = versionRequire;
					MessageBox.ShowNotification ("PHIÊN BẢN MỚI", message,
				                             callbackFsm.Value.GetComponent<PlayMakerFSM> ().Fsm);
					if (notifyEvent != null) {
						base.Fsm.Event (notifyEvent);
					}
					// Returning here skips finishEvent and Finish, leaving the next step to
					// notifyEvent and the message box.
					return;
				}
			}

			if (result.Contains ("notification")) {
				string message = result ["notification"].ToString ();
				MessageBox.ShowNotification (message,
				                             callbackFsm.Value.GetComponent<PlayMakerFSM> ().Fsm);
				if (notifyEvent != null) {
					base.Fsm.Event (notifyEvent);
				}
				return;
			}

		}

		if (finishEvent != null) {
			base.Fsm.Event(finishEvent);
		}
		base.Finish ();
	}
	
	protected IDictionary ParseSettings (IList data)
	{
		// Add throws on a repeated name, so each setting must arrive once. All values are stored
		// as strings.
		IDictionary result = new Dictionary<string, string> ();
		for (int i = 0; i < data.Count; i++) {
			IDictionary record = data [i] as IDictionary;
			result.Add (record ["name"].ToString (), record ["value"].ToString ());
		}
		
		return result;
	}
	
}
