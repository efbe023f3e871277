/// <summary>
/// A row of the trade history.
/// </summary>
public class TradeItem
{
	public string Id;
	public string Time;
	public string StarArise;
	public string Balance;
	public string Description;
}

/// <summary>
/// A row of the Tài Xỉu leaderboard: two ranks side by side.
/// </summary>
public class TXLeaderboardItem
{
	public string Id;
	public string Name;
	public string Bet;
	public string Id2;
	public string Name2;
	public string Bet2;
}

/// <summary>
/// A bet of one Tài Xỉu session.
/// </summary>
public class TXSessionDetailItem
{
	public string Time;
	public string Name;
	public string StarBet;
	public string Bet;
	public string Refund;
}

/// <summary>
/// A Tài Xỉu session that the player took part in.
/// </summary>
public class PlayHistoryItem
{
	public string Id;
	public string Time;
	public string Result;
	public int TotalDice;
	public string Bet;
	public string StarBet;
	public string Refund;
	public string Win;
}
