/*
 * Refreshes the player's chip and coin balance. In free play (roomId 0) with checkRoom set, it
 * reads chips from PlayerPrefs and succeeds at once. Otherwise it calls GetUserBalance4 with
 * serviceId and token. When requireLoginIfError is set, each failure path logs the player out and
 * shows a message, then fires the fail event if one is given.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;

public class WSGetUserInfo : WSBase 
{
	public FsmGameObject errorFsm;
	
	[RequiredField]
	public FsmEventTarget successTarget;
	[RequiredField]
	public FsmEvent successEvent;
	
	public FsmEventTarget failTarget;
	public FsmEvent failEvent;

	public bool requireLoginIfError;
	/// <summary>
	/// When false, the server is asked even in free play.
	/// </summary>
	public bool checkRoom = true;

	public override void OnEnter ()
	{
		if (checkRoom) {
			if (gameState.roomId == 0) {
				gameState.userInfo.chips = PlayerPrefs.GetInt("free/chips");
				gameState.userInfo.coins = 0;
				base.Fsm.Event (successTarget, successEvent);
				base.Finish ();
			} else {
				service = "GetUserBalance4/" + gameState.serviceId + "/" + gameState.userInfo.token;
				base.OnEnter ();
			}
		} else {
			service = "GetUserBalance4/" + gameState.serviceId + "/" + gameState.userInfo.token;
			base.OnEnter ();
		}
	}
	
	/// <summary>
	/// The three failure handlers share the same steps; only the message text differs.
	/// </summary>
	protected override void ProcessIOError (string error)
	{
		if (requireLoginIfError) {
			gameState.isLoggedIn = false;
			PlayerPrefs.SetInt("settings/autoLogin", 0);
			MessageBox.ShowNotification (error,
			                             errorFsm.Value.GetComponent<PlayMakerFSM> ().Fsm);
		}

		// The fail event is optional; it is sent only when both target and event are set.
		if (failTarget != null && failEvent != null)
			base.Fsm.Event (failTarget, failEvent);
	}

	protected override void ProcessErrorResult (int code , string message)
	{
		if (requireLoginIfError) {
			gameState.isLoggedIn = false;
			PlayerPrefs.SetInt("settings/autoLogin", 0);
			MessageBox.ShowNotification (message,
		                             errorFsm.Value.GetComponent<PlayMakerFSM> ().Fsm);
		}

		if (failTarget != null && failEvent != null)
			base.Fsm.Event (failTarget, failEvent);
	}

	protected override void ProcessEmptyResult ()
	{
		if (requireLoginIfError) {
			gameState.isLoggedIn = false;
			PlayerPrefs.SetInt("settings/autoLogin", 0);
			MessageBox.ShowNotification ("Đã có lỗi xảy ra. Vui lòng đăng nhập lại.",
		                             errorFsm.Value.GetComponent<PlayMakerFSM> ().Fsm);
		}
		
		if (failTarget != null && failEvent != null)
			base.Fsm.Event (failTarget, failEvent);
	}

	protected override void ProcessSuccessResult (IDictionary result)
	{
		// Dots and commas are stripped as separators before parsing, so "1.234.567" becomes
		// 1234567.
		gameState.userInfo.chips = long.Parse (result ["chips"].ToString ().Replace (".", string.Empty).Replace (",", string.Empty));
		gameState.userInfo.coins = long.Parse (result ["coins"].ToString ().Replace (".", string.Empty).Replace (",", string.Empty));
		base.Fsm.Event (successTarget, successEvent);
	}
	
}
