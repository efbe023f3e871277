/*
 * Reveals a lucky board slot the player did not pick. It draws a random value from the shared pool
 * and removes it, so no value is shown twice.
 */
using UnityEngine;

public class GolddiggingMissLuck : GolddiggingActionBase
{
	public override void OnEnter()
	{
		base.OnEnter();
		base.Owner.GetComponent<UIButton>().isEnabled = false;
		int index = UnityEngine.Random.Range(0, luckValues.Count);
		int num = luckValues[index];
		luckValues.RemoveAt(index);
		int bet = gameState.roomInfo[gameState.roomId].bet;
		// Bets of 1000 or more are shown in thousands with integer division: luck 15 and bet 1500
		// give 22500 / 1000 = 22, shown as "22K".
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
