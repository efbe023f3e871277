/*
 * Base for web-service actions: a subclass sets service, or creates its own request, in OnEnter;
 * OnUpdate polls the request each frame and, when done, routes it to one Process hook and finishes
 * the action.
 */
using UnityEngine;
using System;
using System.Collections;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Procurios.Public;

public class SDKWSBase : ActionBase
{
    public const string ws = "https://www.gameservice.example:8998/GameService/GameService.svc/";
	
	protected String service = null;
	protected WWW web = null;
	
	public static void Logout(string serviceId, string sessionId)
	{
		PlayerPrefs.SetString("password", string.Empty);
		GameState.GetInstance().password = string.Empty;
		// The logout request is started and never polled; the stored password is cleared whether
		// or not it succeeds.
		WWW w = new WWW(SDKWSBase.ws + "Logout/" + serviceId + "/" + sessionId);
	}
	
	public override void Awake()
	{
		base.Awake();
		web = null;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		// A random number is appended as a query so each GET URL differs.
		web = new WWW(ws + service + "?" + UnityEngine.Random.value);
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
		
		if (web != null && web.isDone) {
			if (web.error != null) {
				ProcessIOError(web.error);
			} else if (web.text.Equals(string.Empty)) {
				ProcessEmptyResult();
			} else {
				object obj = JSON.JsonDecode(web.text);
				if (obj is IDictionary) {
					// A dictionary reply must hold a status object whose code picks the branch:
					// below zero is an error, zero or above is success.
					IDictionary status = (IDictionary)(obj as IDictionary)["status"];
					int code = int.Parse(status["code"].ToString());
					if (code < 0) {
						ProcessErrorResult(code, status["message"].ToString());
					} else {
						ProcessSuccessResult(obj as IDictionary);
					}
				} else {
					// Non-dictionary JSON, such as an array, goes to the object overload.
					ProcessSuccessResult(obj);
				}
			}
			
			Finish();
		}
	}

	protected virtual void ProcessIOError(string error)
	{
		Debug.LogError(error);
	}
	
	protected virtual void ProcessErrorResult(int code, string message)
	{
		Debug.LogError(message);
	}
	
	protected virtual void ProcessEmptyResult()
	{
	}
	
	protected virtual void ProcessSuccessResult(IDictionary result)
	{
	}
	
	protected virtual void ProcessSuccessResult(object result)
	{
	}
}
