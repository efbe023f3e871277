/*
 * Plain data holders for one spin's outcome: reel symbols as nested ArrayLists, winning pay lines
 * added through AddPayLine, and optional bonus-game details.
 */
using System.Collections;
using System.Collections.Generic;

public class SpinResult
{
	public ArrayList slots;
	public int[] pays;
	public string[] payHilines;
	public List<PayLine> payLines;
	public bool isWinJackpot;
	public int freeSpins;

	public int winChips;
	public int idJackpot;
	public int preditBonusWinChips;
	public string ddId;

	public BonusGameInfo bonusGameInfo;

	public int GetSlot(int col, int row)
	{
		// slots holds one ArrayList per column, and each entry is cast to int, so stored symbols
		// must be boxed ints.
		return (int)((ArrayList)slots[col])[row];
	}

	public void AddPayLine(int line, ArrayList matched)
	{
		// payLines stays null until the first winning line is added.
		if (payLines == null)
		{
			payLines = new List<PayLine>();
		}
		payLines.Add(new PayLine(line, matched));
	}
}

public class PayLine
{
	public int line;
	public ArrayList matched;

	public PayLine(int line, ArrayList matched)
	{
		this.line = line;
		this.matched = matched;
	}
}

public class BonusGameInfo
{
	// gameId: Fruits
	public string gameId;

	// multiplier: So vong quay, vi du: bonus Roulette co 4 vong quay phai multiplier = 4
	public int multiplier;


	public ArrayList data;
	public BonusGameInfo(string gameId, int multiplier, ArrayList data)
	{
		this.gameId = gameId;
		this.multiplier = multiplier;
		this.data = data;
	}
}
