/*
 * Plain fields for three dice, their total, per-side bet totals and chips won.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class TaiXiuResult
{
	public int dice1;
	public int dice2;
	public int dice3;

	public int totalDice;

	public int totalBetTai;
	public int totalBetXiu;

	public int userBetTai;
	public int userBetXiu;

	public int winChip;
}
