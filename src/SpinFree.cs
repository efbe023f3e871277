using System.Collections;
using UnityEngine;

/// <summary>
/// The free-play room's own spin (roomId 0), run on the device in place of the server. It fills
/// gameState.spinResult the way WSSpin's server reading does: slots as 5 reels of 3 symbols (top row
/// first), one PayLine per paying bet line with its cells as row * 5 + reel, pays as PRIZE_MAP rows
/// (-1 for a line that did not pay), winChips, freeSpins, isWinJackpot/idJackpot and bonusGameInfo.
/// WSSpin then charges the stake and adds the jackpot.
/// </summary>
public class SpinFree
{
	private static SpinFree instance;

	/// <summary>
	/// The 20 lines of the 20-line rooms, cells row * 5 + reel, as IngameDrawHilight draws them.
	/// </summary>
	public static int[][] LINES = new int[][] {
		new int[] { 5, 6, 7, 8, 9 },
		new int[] { 0, 1, 2, 3, 4 },
		new int[] { 10, 11, 12, 13, 14 },
		new int[] { 5, 6, 2, 8, 9 },
		new int[] { 5, 6, 12, 8, 9 },
		new int[] { 0, 1, 7, 3, 4 },
		new int[] { 10, 11, 7, 13, 14 },
		new int[] { 0, 11, 2, 13, 4 },
		new int[] { 10, 1, 12, 3, 14 },
		new int[] { 5, 1, 12, 3, 9 },
		new int[] { 10, 6, 2, 8, 14 },
		new int[] { 0, 6, 12, 8, 4 },
		new int[] { 5, 11, 7, 3, 9 },
		new int[] { 5, 1, 7, 13, 9 },
		new int[] { 10, 6, 7, 8, 14 },
		new int[] { 0, 6, 7, 8, 4 },
		new int[] { 5, 11, 12, 13, 9 },
		new int[] { 5, 1, 2, 3, 9 },
		new int[] { 10, 11, 7, 3, 4 },
		new int[] { 0, 1, 7, 13, 14 }
	};

	/// <summary>
	/// The 15 lines of the 15-line room, as IngameInitHilight12 draws them.
	/// </summary>
	public static int[][] LINES_THAPNHI = new int[][] {
		new int[] { 5, 6, 7, 8, 9 },
		new int[] { 0, 1, 2, 3, 4 },
		new int[] { 10, 11, 12, 13, 14 },
		new int[] { 0, 6, 12, 8, 4 },
		new int[] { 10, 6, 2, 8, 14 },
		new int[] { 5, 1, 2, 3, 9 },
		new int[] { 5, 11, 12, 13, 9 },
		new int[] { 0, 1, 7, 13, 14 },
		new int[] { 10, 11, 7, 3, 4 },
		new int[] { 5, 11, 7, 3, 9 },
		new int[] { 5, 1, 7, 13, 9 },
		new int[] { 0, 6, 7, 8, 4 },
		new int[] { 10, 6, 7, 8, 14 },
		new int[] { 0, 11, 2, 13, 4 },
		new int[] { 10, 1, 12, 3, 14 }
	};

	/// <summary>
	/// Free spins won by each free-spin line.
	/// </summary>
	public const int FREE_SPINS = 10;

	private const int VQS = 0;
	private const int TQS = 1;
	private const int TDK = 2;
	private const int TNS = 3;

	public static SpinFree GetInstance()
	{
		if (instance == null)
		{
			instance = new SpinFree();
		}
		return instance;
	}

	public void Spin(int bet, ArrayList betLines, GameState gameState)
	{
		SpinLines(bet, betLines, gameState, VQS);
	}

	public void SpinTQS(int bet, ArrayList betLines, GameState gameState)
	{
		SpinLines(bet, betLines, gameState, TQS);
	}

	public void SpinTDK(int bet, ArrayList betLines, GameState gameState)
	{
		SpinLines(bet, betLines, gameState, TDK);
	}

	public void Spin12(int bet, ArrayList betLines, GameState gameState)
	{
		SpinLines(bet, betLines, gameState, TNS);
	}

	private void SpinLines(int bet, ArrayList betLines, GameState gameState, int kind)
	{
		int[][] lines = (kind == TNS) ? LINES_THAPNHI : LINES;
		int symbols = (kind == TNS) ? 12 : 7;
		SpinResult result = gameState.spinResult;

		result.slots = new ArrayList();
		for (int reel = 0; reel < 5; reel++)
		{
			ArrayList column = new ArrayList();
			for (int row = 0; row < 3; row++)
			{
				column.Add(Random.Range(1, symbols + 1));
			}
			result.slots.Add(column);
		}
		result.pays = new int[lines.Length];
		for (int i = 0; i < result.pays.Length; i++)
		{
			result.pays[i] = -1;
		}
		result.payLines = null;
		result.winChips = 0;
		result.freeSpins = 0;
		result.isWinJackpot = false;
		result.idJackpot = 0;
		result.bonusGameInfo = null;

		foreach (object item in betLines)
		{
			int line = int.Parse(item.ToString());
			int[] cells = lines[line - 1];
			// The same symbol on the first reels, from the left.
			int symbol = result.GetSlot(0, cells[0] / 5);
			int count = 1;
			while (count < 5 && result.GetSlot(count, cells[count] / 5) == symbol)
			{
				count++;
			}
			int index;
			switch (kind)
			{
			case TQS:
				index = PRIZE_MAP.GetPrizeIndexTQS(symbol, count);
				break;
			case TDK:
				index = PRIZE_MAP.GetPrizeIndexTDK(symbol, count);
				break;
			case TNS:
				index = PRIZE_MAP.GetPrizeIndexTNS(symbol, count);
				break;
			default:
				index = PRIZE_MAP.GetPrizeIndex(symbol, count);
				break;
			}
			if (index < 0)
			{
				continue;
			}
			ArrayList matched = new ArrayList();
			for (int i = 0; i < count; i++)
			{
				matched.Add(cells[i]);
			}
			result.AddPayLine(line, matched);
			result.pays[line - 1] = index;

			if (kind == TNS)
			{
				int[] prize = PRIZE_MAP.PRIZE_MAPS_THAPNHI[index];
				switch (prize[2])
				{
				case PRIZE_TYPE_THAPNHI.PRIZE_MEGA_JACKPOT:
				case PRIZE_TYPE_THAPNHI.PRIZE_JIANT_JACKPOT:
				case PRIZE_TYPE_THAPNHI.PRIZE_MINI_JACKPOT:
					// idJackpot 0, 1, 2 as WSSpin stores it for the jackpots 301, 302, 303.
					result.isWinJackpot = true;
					result.idJackpot = prize[2] - 1;
					break;
				case PRIZE_TYPE_THAPNHI.PRIZE_BONUS_GAME_X1:
					AddBonusGame(result, 1);
					break;
				case PRIZE_TYPE_THAPNHI.PRIZE_BONUS_GAME_X5:
					AddBonusGame(result, 5);
					break;
				default:
					result.winChips += prize[3] * bet;
					break;
				}
			}
			else
			{
				int[] prize = PRIZE_MAP.PRIZE_MAPS[index];
				switch (prize[2])
				{
				case PRIZE_TYPE.PRIZE_JACKPOT:
					result.isWinJackpot = true;
					result.idJackpot = 0;
					break;
				case PRIZE_TYPE.PRIZE_BONUS_GAME:
					AddBonusGame(result, 1);
					break;
				case PRIZE_TYPE.PRIZE_FREE_SPIN:
					result.freeSpins += FREE_SPINS;
					break;
				default:
					result.winChips += prize[3] * bet;
					break;
				}
			}
		}
	}

	/// <summary>
	/// One bonus round per spin: 10 digs, each a 4 (4 x bet) or a 2 followed by 10, 15 or 20
	/// (that many times the bet), now and then after a 1 (a key: the multiplier rises by one).
	/// </summary>
	private void AddBonusGame(SpinResult result, int multiplier)
	{
		if (result.bonusGameInfo != null)
		{
			return;
		}
		ArrayList data = new ArrayList();
		for (int i = 0; i < 10; i++)
		{
			if (Random.Range(0, 5) == 0)
			{
				data.Add(1);
			}
			if (Random.Range(0, 2) == 0)
			{
				data.Add(4);
			}
			else
			{
				data.Add(2);
				data.Add(5 * Random.Range(2, 5));
			}
		}
		result.bonusGameInfo = new BonusGameInfo(string.Empty, multiplier, data);
	}
}
