/*
 * Downloads the text resource whose URL is stored in the "vqsResources" preference and polls it
 * every frame. On completion it splits the text into gameState.eachLine, the lines other actions
 * read by index. Errors fire isError and completion fires isDone.
 */
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKLoadConfig : ActionBase 
{
	[UIHint(UIHint.Variable)]
	public FsmTexture storeTexture;

	public FsmString errorString;
	
	[UIHint(UIHint.Variable)]
    public FsmFloat progress;
	
	public FsmEvent isDone;
    public FsmEvent isError;

	WWW wwwObject;

	public override void Reset()
    {
		errorString = null;
		progress = null;
		isDone = null;
	}
	
	// Code that runs on entering the state.
    public override void OnEnter()
    {
		if(gameState.eachLine != null)
			Finish();

		// The URL comes from preferences, so it must be stored before this state runs.
		wwwObject = new WWW(PlayerPrefs.GetString("vqsResources"));
	}
	
	// Code that runs every frame.
	public override void OnUpdate()
    {
		if (wwwObject == null)
        {
			Debug.Log(wwwObject.error);
            errorString.Value = "WWW Object is Null!";
            Finish();
			return;
		}
		
		errorString.Value = wwwObject.error;
		
		if(!string.IsNullOrEmpty(wwwObject.error))
        {
            Debug.Log(wwwObject.error);
            wwwObject.Dispose();
            Finish();
			Fsm.Event(isError);
			return;
		}
		
		progress.Value = wwwObject.progress;

		// Progress reaching exactly 1 marks the download as complete. Splitting on '\n' leaves any
		// '\r' at the ends of the lines.
		if (progress.Value.Equals(1f))
        {
			string raw = wwwObject.text;
			wwwObject.Dispose();
			
			gameState.eachLine = new List<string>();
			gameState.eachLine.AddRange(raw.Split("\n"[0]));

            Finish();
			Fsm.Event(isDone);
		}
	}
}
