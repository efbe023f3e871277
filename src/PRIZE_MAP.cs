/// <summary>
/// The prize tables. Each row is { symbol, matched count, prize type, bet multiplier }: symbols are
/// those of ICON_TYPE (20-line rooms) or ICON_TYPE_THAPNHI (the 15-line room), prize types those of
/// PRIZE_TYPE or PRIZE_TYPE_THAPNHI, and a normal prize pays the multiplier times the line bet.
/// A line pays when its first 3, 4 or 5 reels, from the left, show the same symbol.
/// </summary>
public class PRIZE_MAP
{
	/// <summary>
	/// Holds 21 rows: seven symbols, each with counts 3, 4 and 5 in that order. Callers keep row
	/// indexes, not rows; SpinFree stores them in SpinResult.pays. Reordering or inserting rows
	/// therefore changes what every stored index means. Worked example: three SEVENs on a line at a
	/// line bet of 100 match row 3, which pays 15 x 100 = 1500 chips. Rows whose type is not
	/// PRIZE_NORMAL carry multiplier 0. For them the type alone decides the outcome: a jackpot,
	/// free spins, or a bonus game.
	/// </summary>
	public static int[][] PRIZE_MAPS = new int[][] {
		new int[] { ICON_TYPE.ICON_CROWN,  3, PRIZE_TYPE.PRIZE_NORMAL,     20  },
		new int[] { ICON_TYPE.ICON_CROWN,  4, PRIZE_TYPE.PRIZE_NORMAL,     100 },
		new int[] { ICON_TYPE.ICON_CROWN,  5, PRIZE_TYPE.PRIZE_JACKPOT,    0   },
		new int[] { ICON_TYPE.ICON_SEVEN,  3, PRIZE_TYPE.PRIZE_NORMAL,     15  },
		new int[] { ICON_TYPE.ICON_SEVEN,  4, PRIZE_TYPE.PRIZE_NORMAL,     50  },
		new int[] { ICON_TYPE.ICON_SEVEN,  5, PRIZE_TYPE.PRIZE_NORMAL,     200 },
		new int[] { ICON_TYPE.ICON_BELL,   3, PRIZE_TYPE.PRIZE_NORMAL,     10  },
		new int[] { ICON_TYPE.ICON_BELL,   4, PRIZE_TYPE.PRIZE_NORMAL,     30  },
		new int[] { ICON_TYPE.ICON_BELL,   5, PRIZE_TYPE.PRIZE_NORMAL,     100 },
		new int[] { ICON_TYPE.ICON_STAR,   3, PRIZE_TYPE.PRIZE_FREE_SPIN,  0   },
		new int[] { ICON_TYPE.ICON_STAR,   4, PRIZE_TYPE.PRIZE_FREE_SPIN,  0   },
		new int[] { ICON_TYPE.ICON_STAR,   5, PRIZE_TYPE.PRIZE_FREE_SPIN,  0   },
		new int[] { ICON_TYPE.ICON_CLOVER, 3, PRIZE_TYPE.PRIZE_NORMAL,     5   },
		new int[] { ICON_TYPE.ICON_CLOVER, 4, PRIZE_TYPE.PRIZE_NORMAL,     15  },
		new int[] { ICON_TYPE.ICON_CLOVER, 5, PRIZE_TYPE.PRIZE_NORMAL,     50  },
		new int[] { ICON_TYPE.ICON_APPLE,  3, PRIZE_TYPE.PRIZE_NORMAL,     2   },
		new int[] { ICON_TYPE.ICON_APPLE,  4, PRIZE_TYPE.PRIZE_NORMAL,     10  },
		new int[] { ICON_TYPE.ICON_APPLE,  5, PRIZE_TYPE.PRIZE_NORMAL,     25  },
		new int[] { ICON_TYPE.ICON_BONUS,  3, PRIZE_TYPE.PRIZE_BONUS_GAME, 0   },
		new int[] { ICON_TYPE.ICON_BONUS,  4, PRIZE_TYPE.PRIZE_BONUS_GAME, 0   },
		new int[] { ICON_TYPE.ICON_BONUS,  5, PRIZE_TYPE.PRIZE_BONUS_GAME, 0   }
	};

	/// <summary>
	/// Holds 36 rows: twelve symbols, each with counts 3, 4 and 5. The five-of-a-kind rows of RONG,
	/// KHI and HO are the three jackpot types. SpinFree turns the jackpot type into idJackpot by
	/// subtracting 1, so the numeric values of those PRIZE_TYPE_THAPNHI constants matter. TRAU
	/// gives a bonus game at x1 for 3 or 4 reels and at x5 for 5.
	/// </summary>
	public static int[][] PRIZE_MAPS_THAPNHI = new int[][] {
		new int[] { ICON_TYPE_THAPNHI.ICON_RONG,  3, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          20  },
		new int[] { ICON_TYPE_THAPNHI.ICON_RONG,  4, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          100 },
		new int[] { ICON_TYPE_THAPNHI.ICON_RONG,  5, PRIZE_TYPE_THAPNHI.PRIZE_MEGA_JACKPOT,    0   },
		new int[] { ICON_TYPE_THAPNHI.ICON_KHI,   3, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          15  },
		new int[] { ICON_TYPE_THAPNHI.ICON_KHI,   4, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          80  },
		new int[] { ICON_TYPE_THAPNHI.ICON_KHI,   5, PRIZE_TYPE_THAPNHI.PRIZE_JIANT_JACKPOT,   0   },
		new int[] { ICON_TYPE_THAPNHI.ICON_HO,    3, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          10  },
		new int[] { ICON_TYPE_THAPNHI.ICON_HO,    4, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          60  },
		new int[] { ICON_TYPE_THAPNHI.ICON_HO,    5, PRIZE_TYPE_THAPNHI.PRIZE_MINI_JACKPOT,    0   },
		new int[] { ICON_TYPE_THAPNHI.ICON_TRAU,  3, PRIZE_TYPE_THAPNHI.PRIZE_BONUS_GAME_X1,   0   },
		new int[] { ICON_TYPE_THAPNHI.ICON_TRAU,  4, PRIZE_TYPE_THAPNHI.PRIZE_BONUS_GAME_X1,   0   },
		new int[] { ICON_TYPE_THAPNHI.ICON_TRAU,  5, PRIZE_TYPE_THAPNHI.PRIZE_BONUS_GAME_X5,   0   },
		new int[] { ICON_TYPE_THAPNHI.ICON_RAN,   3, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          8   },
		new int[] { ICON_TYPE_THAPNHI.ICON_RAN,   4, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          40  },
		new int[] { ICON_TYPE_THAPNHI.ICON_RAN,   5, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          150 },
		new int[] { ICON_TYPE_THAPNHI.ICON_MEO,   3, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          8   },
		new int[] { ICON_TYPE_THAPNHI.ICON_MEO,   4, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          40  },
		new int[] { ICON_TYPE_THAPNHI.ICON_MEO,   5, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          150 },
		new int[] { ICON_TYPE_THAPNHI.ICON_CHUOT, 3, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          6   },
		new int[] { ICON_TYPE_THAPNHI.ICON_CHUOT, 4, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          30  },
		new int[] { ICON_TYPE_THAPNHI.ICON_CHUOT, 5, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          100 },
		new int[] { ICON_TYPE_THAPNHI.ICON_NGUA,  3, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          6   },
		new int[] { ICON_TYPE_THAPNHI.ICON_NGUA,  4, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          30  },
		new int[] { ICON_TYPE_THAPNHI.ICON_NGUA,  5, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          100 },
		new int[] { ICON_TYPE_THAPNHI.ICON_DE,    3, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          4   },
		new int[] { ICON_TYPE_THAPNHI.ICON_DE,    4, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          20  },
		new int[] { ICON_TYPE_THAPNHI.ICON_DE,    5, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          60  },
		new int[] { ICON_TYPE_THAPNHI.ICON_GA,    3, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          4   },
		new int[] { ICON_TYPE_THAPNHI.ICON_GA,    4, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          20  },
		new int[] { ICON_TYPE_THAPNHI.ICON_GA,    5, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          60  },
		new int[] { ICON_TYPE_THAPNHI.ICON_CHO,   3, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          2   },
		new int[] { ICON_TYPE_THAPNHI.ICON_CHO,   4, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          10  },
		new int[] { ICON_TYPE_THAPNHI.ICON_CHO,   5, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          40  },
		new int[] { ICON_TYPE_THAPNHI.ICON_LON,   3, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          2   },
		new int[] { ICON_TYPE_THAPNHI.ICON_LON,   4, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          10  },
		new int[] { ICON_TYPE_THAPNHI.ICON_LON,   5, PRIZE_TYPE_THAPNHI.PRIZE_NORMAL,          40  }
	};

	/// <summary>
	/// The row of PRIZE_MAPS for a symbol matched on count reels, or -1 when nothing pays.
	/// </summary>
	public static int GetPrizeIndex(int symbol, int count)
	{
		// Worked example: GetPrizeIndex(ICON_APPLE, 4) returns 16, since apple rows sit at 15-17
		// after six symbols of three rows each.
		return Find(PRIZE_MAPS, symbol, count);
	}

	/// <summary>
	/// The TQ rooms share the 20-line symbols and table.
	/// </summary>
	public static int GetPrizeIndexTQS(int symbol, int count)
	{
		// This gives exactly the same answer as GetPrizeIndex; it is kept separate so TQS callers
		// have their own entry point.
		return Find(PRIZE_MAPS, symbol, count);
	}

	/// <summary>
	/// The TDK rooms share the 20-line symbols and table.
	/// </summary>
	public static int GetPrizeIndexTDK(int symbol, int count)
	{
		// This also matches GetPrizeIndex, giving TDK callers their own entry point.
		return Find(PRIZE_MAPS, symbol, count);
	}

	/// <summary>
	/// The row of PRIZE_MAPS_THAPNHI, or -1.
	/// </summary>
	public static int GetPrizeIndexTNS(int symbol, int count)
	{
		// The index returned here points into PRIZE_MAPS_THAPNHI. It must not be used with
		// PRIZE_MAPS.
		return Find(PRIZE_MAPS_THAPNHI, symbol, count);
	}

	/// <summary>
	/// Scans the rows in order and returns the first whose symbol and count both match. Column 0 is
	/// compared with the symbol and column 1 with the count, so columns 2 and 3 never affect the
	/// search. Any symbol and count pair absent from the table gives -1, and so does a count of 1
	/// or 2, since no such rows exist. SpinFree treats -1 as a line that did not pay.
	/// </summary>
	private static int Find(int[][] map, int symbol, int count)
	{
		for (int i = 0; i < map.Length; i++)
		{
			if (map[i][0] == symbol && map[i][1] == count)
			{
				return i;
			}
		}
		return -1;
	}
}
