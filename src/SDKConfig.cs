using System;
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKConfig : ActionBase 
{
    public FsmInt indexStart;
	public UILabel[] itemConfigs;

    public override void OnEnter()
    {
        base.OnEnter();

		int istart = indexStart.Value;
				
		for (int i = 0; i < itemConfigs.Length; i++)
        {
			itemConfigs[i].text = gameState.eachLine[i + istart].Replace("\\n", "\n");
        }
			
		Finish();
    }
}
