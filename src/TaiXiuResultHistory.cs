/*
 * Plain data with no logic; the arrays are read together by index, one slot per history entry.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class TaiXiuResultHistory
{
	public string[] ids;
	public string[] users;
	public int[] dice1s;
	public int[] dice2s;
	public int[] dice3s;
	public int[] dices;
	public int sessionId;
	public int taixiu;
	public int time;
    public string resultDice;
    public string sessionDetail;
}
