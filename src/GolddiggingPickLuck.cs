/*
 * Reveals the picked lucky board slot, using the next value from the bonus data, and moves the
 * shared index forward.
 */
using UnityEngine;

public class GolddiggingPickLuck : GolddiggingActionBase
{
	public override void OnEnter()
	{
		base.OnEnter();
		base.Owner.GetComponent<UIButton>().isEnabled = false;
		int num = int.Parse(gameState.spinResult.bonusGameInfo.data[dataIdx].ToString());
		dataIdx++;
		// Adds 10, 10, 15, 15 and 20 to the pool and then removes the first copy of the picked
		// value, so the unpicked slots draw from what is left; if no copy matches, nothing is
		// removed.
		luckValues.Add(10);
		luckValues.Add(10);
		luckValues.Add(15);
		luckValues.Add(15);
		luckValues.Add(20);
		for (int i = 0; i < luckValues.Count; i++)
		{
			if (luckValues[i] == num)
			{
				luckValues.RemoveAt(i);
				break;
			}
		}
		int bet = gameState.roomInfo[gameState.roomId].bet;
		if (bet >= 1000)
		{
			base.Owner.transform.Find("value").GetComponent<UILabel>().text = GameState.FormatLong(num * bet / 1000) + "K";
		}
		else
		{
			base.Owner.transform.Find("value").GetComponent<UILabel>().text = GameState.FormatLong(num * bet);
		}
		Finish();
	}
}
