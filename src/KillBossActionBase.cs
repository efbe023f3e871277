using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the Kill the Boss bonus-game actions. The round's state is static, so every action of
/// the round shares it.
/// </summary>
public abstract class KillBossActionBase : ActionBase
{
	protected static UILabel timesText;
	protected static UILabel multiplierText;
	protected static int dataIdx;
	protected static int remainingTimes;
	protected static int currentHp;
	protected static int spinId;
	protected static int winchip;
	protected static int totalWinChip;
	protected static List<string> spriteSlots = new List<string>();
	protected static List<GameObject> liveObjs = new List<GameObject>();
}
