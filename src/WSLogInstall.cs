using UnityEngine;
using HutongGames.PlayMaker;
using Procurios.Public;

public class WSLogInstall: WSBase
{	
	public override void OnEnter()
	{
		service = "LogInstall/" + gameState.serviceId+ "/" + gameState.cpId+ "%20/" + gameState.deviceUid + "/" + gameState.imei+ "%20/" + gameState.gameVersion;
		base.OnEnter ();
	}
	#region implemented abstract members of WSBase
		
	protected override void ProcessIOError (string error)
	{
		#if UNITY_WIN || UNITY_EDITOR
			Debug.Log ("error");
		#endif
	}
		
	protected override void ProcessErrorResult (int code , string message)
	{
		#if UNITY_WIN || UNITY_EDITOR
			Debug.Log ("fail");
		#endif
	}
		
	#endregion
}
