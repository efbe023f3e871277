/*
 * Plain fields for bet state with no logic; callers set every value.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class TaiXiuBet 
{
	public int option;
	public int chip;
    public int lastChip;
    public int times;
	public bool isBetting;
}
