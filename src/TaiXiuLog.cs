/*
 * Keeps a rolling list of log strings: once it holds more than 50, each new entry drops the
 * oldest.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class TaiXiuLog
{
	public ArrayList logs;

	public TaiXiuLog()
	{
		logs = new ArrayList();
	}

	public void AddLog(string newLog)
	{
		logs.Add(newLog);

		if (logs.Count > 50)
		{
			logs.RemoveAt(0);
		}
	}
}

public class LogItem
{
    public string Text;
}
