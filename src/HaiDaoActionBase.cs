using HutongGames.PlayMaker;
using System.Collections.Generic;
using UnityEngine;

[ActionCategory("HaiDaoActions")]
public abstract class HaiDaoActionBase : ActionBase
{
    /// <summary>
    /// These fields are static, so they are shared by every Hai Dao action and keep their values
    /// between rounds until HaiDaoInitScreen resets them.
    /// </summary>
    protected static UILabel                     timesText;
    protected static UILabel                     multiplierText;

    [HideInInspector]
    public static bool isRunning = false;

    /// <summary>
    /// the amount of items have been digging 
    /// </summary>
    protected static int                         totalDigged    = 0;

    /// <summary>
    /// the stats for every item (each item stands for 1 bit & total of 11 items so far => 11 & 31persons => 011111)
    /// </summary>
    protected static int                         diggingStates  = 0;


    /// <summary>
    /// The data for animation (0011, 1011, 0001, 4001, 0101, 0202, 3333, 2003, 4040, 0123, 1021, 0023, 4120, 0321, 1213, 5)
    /// </summary>
    protected static int                         dataIdx;

    /// <summary>
    /// the number of values greater zero (just include 4001, 0101, 0202, 1213, 2003)
    /// </summary>
    protected static List<int>                   luckValues     = new List<int>();

    /// <summary>
    /// the amout spin free spin times for bonusgame ("10")
    /// </summary>
    protected static int                         remainingTimes;

    protected static HutongGames.PlayMaker.Fsm    luckyHoleFsm;
}
