/*
 * Plain fields for an id, a remaining count and a stage name.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class TaiXiuInfo
{
	public int taixiuId;
	public int remaining;
	public string stage;
}
