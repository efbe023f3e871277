/*
 * Abstract base whose static fields hold the state shared by all gold digging actions: run flag,
 * remaining digs, bonus data index, bit mask of digs in progress, collected total, labels and the
 * lucky hole's FSM.
 */
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public abstract class GolddiggingActionBase : ActionBase
{
	[HideInInspector]
	public static bool isRunning = false;

	protected static int totalDigged = 0;

	protected static int diggingStates = 0;

	protected static UILabel timesText;

	protected static UILabel multiplierText;

	protected static List<int> luckValues = new List<int>();

	protected static int dataIdx;

	protected static int remainingTimes;

	protected static Fsm luckyHoleFsm;
}
