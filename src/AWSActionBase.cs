/*
 * Base for PlayMaker actions that send one HTTP request each time the state is entered and then
 * handle the reply. A subclass sets service, which is the path appended to ws, and rawData, then
 * calls base.OnEnter to start the request. OnUpdate polls every frame until the request is done.
 * It then routes the reply to exactly one Process hook and finishes the action.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Procurios.Public;

public abstract class AWSActionBase : ActionBase
{
	public const string ws = "https://api.example/dev/";
	
	protected string service;
	protected byte[] rawData;
	
	//instance
	protected WWW web;
	
	public override void Awake()
	{
		base.Awake();
		web = null;
	}
	
	#region Actions Callback
	
	public override void OnEnter()
	{
		base.OnEnter();
		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("Content-Type", "application/json");
		headers.Add("authorizationToken", "abc");
		// Re-entering the state replaces any earlier request, so only the latest reply reaches the
		// hooks.
		if (web != null) web.Dispose();
		web = new WWW(ws + service, rawData, headers);
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();
		
		if(web != null && web.isDone)
		{
			Debug.Log("ws: " + ws + service);
			Debug.Log("web.text: " + web.text);
			
			if(web.error != null)
			{
				ProcessIOError(web.error);
			}
			else if(web.text.Equals(string.Empty))
			{
				ProcessEmptyResult();
			}
			else
			{
				object res = JSON.JsonDecode(web.text);
				if(res is IDictionary)
				{
					// A JSON object that carries a message key counts as a server error and is
					// reported with code 0. Any other object, or any non-object value, counts as
					// success.
					if((res as IDictionary).Contains("message"))
					{
						ProcessErrorResult(0, (res as IDictionary)["message"].ToString());
					}
					else
					{
						ProcessSuccessResult(res as IDictionary);
					}
				}
				else
				{
					ProcessSuccessResult(res);
				}
			}
			
			Finish();
		}
	}

	#endregion
	
	#region Process Result
	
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

	#endregion
}
