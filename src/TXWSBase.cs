/*
 * Base for web-service actions. A subclass sets service and calls this OnEnter, which sends a GET
 * request. OnUpdate then polls it every frame, passes the reply to one overridable handler and
 * finishes the state. A JSON object with a negative status code goes to ProcessErrorResult, and
 * other JSON values go to a success overload.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

public abstract class TXWSBase : TXActionBase {
	
	public const string ws = "https://www.gamehall.example:8998/TaiXiuService.svc/";
	
	protected string service;
	
	protected WWW web;
	
	public override void Awake()
	{
		base.Awake();
		web = null;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		// Any request left from an earlier entry is disposed before a new one replaces it.
		if (web != null) web.Dispose();
		// The random query value makes each URL differ from the previous one, for example
		// service?0.4512.
		web = new WWW(ws + service + "?" + UnityEngine.Random.value.ToString());
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
		
		if (web != null && web.isDone) {
			if (web.error != null) {
				ProcessIOError(web.error);
			}
			else if (web.text.Equals(string.Empty)) {
				ProcessEmptyResult();
			}
			else {
				object obj = Procurios.Public.JSON.JsonDecode(web.text);
				
				if(obj is IDictionary)
				{
					IDictionary status = (IDictionary)((IDictionary)obj) ["status"];
					
					int code = int.Parse(status["code"].ToString());
					
					// Example: code -1 goes to ProcessErrorResult with its message; code 0 passes
					// the whole object to the success handler.
					if (code < 0) {
						ProcessErrorResult(code, status["message"].ToString());
					}
					else {
						ProcessSuccessResult((IDictionary)obj);
					}
				}
				else {
					ProcessSuccessResult (obj);
				}
			}
			
			Finish();
		}
	}
	
	protected virtual void ProcessIOError(string error)
	{
	}
	
	protected virtual void ProcessErrorResult(int code, string message)
	{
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
