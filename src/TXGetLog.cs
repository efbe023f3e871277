/*
 * Copies taixiuLog.logs into LogItem entries, from the last element to the first, and passes them
 * to the infinite list. Base OnEnter is not called, so no web request is sent.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;

public class TXGetLog : TXWSBase {
	
	[RequiredField]
	public InfiniteListLog infiniteList;
	
	public override void OnEnter()
	{
		ArrayList items = new ArrayList();
		
		int count = taixiuLog.logs.Count;
		
		for (int i = count - 1; i >= 0; i--) {
			string s = taixiuLog.logs[i] as string;
				
			LogItem item = new LogItem(){ Text = s };
			
			items.Add(item);
		}
		
		infiniteList.Init(items);
	}
}
