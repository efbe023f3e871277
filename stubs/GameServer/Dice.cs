// Stand-in for the game's servers (not the real server's rules): the Tài Xỉu dice rounds (TaiXiuService.svc).
// Each round runs BET → BAL → PAY → FIN on the server's clock, stage lengths in seconds from Dice.Seconds
// (setting DICE_STAGES, default "60,5,18,7"; tests set the field). A player bets on one side, at most 3 times a
// round; BAL refunds the larger side's excess, newest bets first; PAY draws the dice at random and pays the
// matched stake twice over to the winning side. DICE_MAINTENANCE=1 (or State.DiceMaintenance) answers
// TaiXiuGameInfo with remaining -1. Times are sent as "/Date(ms+zone)/".
using static GameServer.Sessions;

namespace GameServer;

public class DiceBet
{
    public Account Player;
    public bool Tai;
    public long Amount, Refund;
    public DateTime At;
}

public class DiceRound
{
    public int Id, Stage, Dice1, Dice2, Dice3;
    public DateTime Start, StageStart, Finish;
    public readonly List<DiceBet> Bets = new();

    public bool TaiWin => Dice1 + Dice2 + Dice3 >= 11;
    public long Pool(bool tai) => Bets.Where(b => b.Tai == tai).Sum(b => b.Amount);
    public long Refund(bool tai) => Bets.Where(b => b.Tai == tai).Sum(b => b.Refund);
    public List<DiceBet> Of(Account a) => Bets.Where(b => b.Player == a).ToList();

    // The player's result once paid: + the matched stake on the winning side, - on the losing side.
    public long Win(Account a)
    {
        var mine = Of(a);
        long matched = mine.Sum(b => b.Amount - b.Refund);
        return mine.Count == 0 || Stage < 2 ? 0 : mine[0].Tai == TaiWin ? matched : -matched;
    }
}

public partial class State
{
    public DiceRound DiceRound;
    public readonly List<DiceRound> DiceRounds = new(); // paid rounds, oldest first (the last 100)
    public bool DiceMaintenance = Environment.GetEnvironmentVariable("DICE_MAINTENANCE") == "1";

    // The round now, after playing every stage whose time is up.
    public DiceRound DiceNow()
    {
        lock (this)
        {
            var now = DateTime.Now;
            DiceRound ??= new DiceRound { Id = 100001, Start = now, StageStart = now };
            for (DateTime end; now >= (end = DiceRound.StageStart.AddSeconds(Math.Max(0.01, Dice.Seconds[DiceRound.Stage])));)
            {
                var r = DiceRound;
                if (r.Stage == 3) { DiceRound = new DiceRound { Id = r.Id + 1, Start = end, StageStart = end }; continue; }
                r.Stage++;
                r.StageStart = end;
                if (r.Stage == 1) Balance(r);
                if (r.Stage == 2) Pay(r, end);
            }
            return DiceRound;
        }
    }

    void Balance(DiceRound r)
    {
        bool tai = r.Pool(true) > r.Pool(false);
        long excess = Math.Abs(r.Pool(true) - r.Pool(false));
        foreach (var b in r.Bets.Where(b => b.Tai == tai).Reverse())
        {
            b.Refund = Math.Min(excess, b.Amount);
            excess -= b.Refund;
            if (b.Refund > 0) Change(b.Player, b.Refund, $"Hoàn trả Tài Xỉu #{r.Id}");
        }
    }

    void Pay(DiceRound r, DateTime at)
    {
        (r.Dice1, r.Dice2, r.Dice3, r.Finish) = (Random.Shared.Next(1, 7), Random.Shared.Next(1, 7), Random.Shared.Next(1, 7), at);
        foreach (var a in r.Bets.Select(b => b.Player).Distinct())
            if (r.Win(a) > 0) Change(a, 2 * r.Win(a), $"Thắng Tài Xỉu #{r.Id}");
        DiceRounds.Add(r);
        if (DiceRounds.Count > 100) DiceRounds.RemoveAt(0);
    }

    public object DiceBet(Account a, string option, string chips)
    {
        lock (this)
        {
            var r = DiceNow();
            var mine = r.Of(a);
            if (r.Stage != 0) return Reply.Fail(-2, "Đã hết thời gian đặt cược");
            if (option != "0" && option != "1") return Reply.Fail(-3, "Bạn chưa chọn cửa Tài hoặc Xỉu");
            if (!long.TryParse(chips, out long amount) || amount <= 0) return Reply.Fail(-4, "Số Sao đặt cược không hợp lệ");
            if (mine.Count >= 3) return Reply.Fail(-5, "Bạn chỉ được đặt cược 3 lần mỗi phiên");
            if (mine.Any(b => b.Tai != (option == "1"))) return Reply.Fail(-6, "Bạn chỉ được đặt một cửa mỗi phiên");
            if (a.Chips < amount) return Reply.Fail(-7, "Bạn không đủ Sao để đặt cược");
            Change(a, -amount, $"Đặt cược Tài Xỉu #{r.Id}");
            r.Bets.Add(new DiceBet { Player = a, Tai = option == "1", Amount = amount, At = DateTime.Now });
            return Reply.Ok(("chips", a.Chips), ("times", mine.Count + 1));
        }
    }
}

public static class Dice
{
    public static double[] Seconds = (Environment.GetEnvironmentVariable("DICE_STAGES") ?? "60,5,18,7").Split(',').Select(double.Parse).ToArray();
    public const int BriefCount = 15;
    static readonly string[] stages = { "BET", "BAL", "PAY", "FIN" };

    static string Time(DateTime t) => $"/Date({new DateTimeOffset(t).ToUnixTimeMilliseconds()}{t:zzz})/".Replace(":", "");

    static string Name(Account a) => string.IsNullOrEmpty(a.DisplayName) ? a.Name : a.DisplayName;

    static DiceRound Paid(Call c, string id) => c.State.DiceRounds.LastOrDefault(r => r.Id.ToString() == id);

    [Service("TaiXiuGameInfo")]
    public static object GameInfo(Call c)
    {
        lock (c.State)
        {
            var r = c.State.DiceNow();
            if (c.State.DiceMaintenance) return Reply.Ok(("taiXiuId", r.Id), ("remaining", -1), ("stage", "NONE"), ("detail", null));
            double left = (r.StageStart.AddSeconds(Seconds[r.Stage]) - DateTime.Now).TotalSeconds;
            return Reply.Ok(("taiXiuId", r.Id), ("remaining", (int)Math.Ceiling(Math.Max(0, left))), ("stage", stages[r.Stage]), ("detail", new
            {
                dice1 = r.Dice1, dice2 = r.Dice2, dice3 = r.Dice3,
                taiUsers = r.Bets.Where(b => b.Tai).Select(b => b.Player).Distinct().Count(),
                xiuUsers = r.Bets.Where(b => !b.Tai).Select(b => b.Player).Distinct().Count(),
                tai = r.Pool(true), xiu = r.Pool(false), taiRefund = r.Refund(true), xiuRefund = r.Refund(false),
            }));
        }
    }

    [Service("TaiXiuUserBet")]
    public static object UserBet(Call c) => WithSession(c, c.Arg(0), a => c.State.DiceBet(a, c.Arg(1), c.Arg(2)));

    [Service("TaiXiuUserInfo")]
    public static object UserInfo(Call c) => WithSession(c, c.Arg(0), a =>
    {
        var mine = c.State.DiceNow().Of(a);
        return Reply.Ok(("chips", a.Chips), ("bet", mine.Sum(b => b.Amount)), ("times", mine.Count), ("tai", mine.Count > 0 && mine[0].Tai));
    });

    [Service("TaiXiuUserRefund")]
    public static object UserRefund(Call c) => WithSession(c, c.Arg(0), a =>
        Reply.Ok(("chips", a.Chips), ("refund", c.State.DiceNow().Of(a).Sum(b => b.Refund))));

    [Service("TaiXiuUserResult")]
    public static object UserResult(Call c) => WithSession(c, c.Arg(0), a =>
    {
        c.State.DiceNow();
        return Reply.Ok(("chips", a.Chips), ("win", c.State.DiceRounds.LastOrDefault()?.Win(a) ?? 0));
    });

    [Service("TaiXiuGameBrief")]
    public static object GameBrief(Call c)
    {
        lock (c.State)
        {
            c.State.DiceNow();
            return Reply.Ok(("history", c.State.DiceRounds.AsEnumerable().Reverse().Take(BriefCount).Select(r => new { taiXiuId = r.Id, taiWin = r.TaiWin }).ToList()));
        }
    }

    [Service("TaiXiuResultHistory")]
    public static object ResultHistory(Call c) => WithSession(c, c.Arg(0), a =>
    {
        c.State.DiceNow();
        return Reply.Ok(("list", c.State.DiceRounds.TakeLast(60).Select(r => new
        {
            taiXiuId = r.Id, dice1 = r.Dice1, dice2 = r.Dice2, dice3 = r.Dice3,
            user = r.Of(a).Count == 0 ? null : new { bet = r.Of(a).Sum(b => b.Amount), refund = r.Of(a).Sum(b => b.Refund), win = r.Win(a) },
        }).ToList()));
    });

    // The pools per 10 s of betting (six slots), and the player's own bets.
    [Service("TaiXiuSessionSummary")]
    public static object SessionSummary(Call c) => WithSession(c, c.Arg(0), a =>
    {
        var r = Paid(c, c.Arg(1));
        if (r == null) return Reply.Fail(-8, "Không tìm thấy phiên");
        long[] Slots(bool tai) => Enumerable.Range(0, 6).Select(i => r.Bets.Where(b => b.Tai == tai && Math.Min(5, (int)(b.At - r.Start).TotalSeconds / 10) == i).Sum(b => b.Amount)).ToArray();
        var mine = r.Of(a).Select(b => new { betAt = Time(b.At), tai = b.Tai, bet = b.Amount, displayName = Name(a), refund = b.Refund }).ToList();
        return Reply.Ok(("betTai", Slots(true)), ("betXiu", Slots(false)), ("dice1", r.Dice1), ("dice2", r.Dice2), ("dice3", r.Dice3),
            ("start", Time(r.Start)), ("finish", Time(r.Finish)), ("user", mine.Count == 0 ? null : mine));
    });

    // Every bet of the session; the path's side and time parts (TaiXiuSessionDetail/{id}/{taixiu}/{time}) are not used.
    [Service("TaiXiuSessionDetail")]
    public static object SessionDetail(Call c)
    {
        lock (c.State)
        {
            var r = Paid(c, c.Arg(0));
            if (r == null) return Reply.Fail(-8, "Không tìm thấy phiên");
            return Reply.Ok(("detail", r.Bets.Select(b => new { betAt = Time(b.At), displayName = Name(b.Player), tai = b.Tai, bet = b.Amount, refund = b.Refund }).ToList()));
        }
    }

    [Service("TaiXiuUserHistory")]
    public static object UserHistory(Call c) => WithSession(c, c.Arg(0), a =>
    {
        c.State.DiceNow();
        return Reply.Ok(("list", c.State.DiceRounds.Where(r => r.Of(a).Count > 0).Reverse().Take(50).Select(r => new
        {
            taiXiuId = r.Id, start = Time(r.Start), tai = r.Of(a)[0].Tai, bet = r.Of(a).Sum(b => b.Amount), refund = r.Of(a).Sum(b => b.Refund),
            win = r.Win(a), dice1 = r.Dice1, dice2 = r.Dice2, dice3 = r.Dice3,
        }).ToList()));
    });

    // Today's total bets per player, largest first (top 20).
    [Service("TaiXiuDailyLeaderboard")]
    public static object DailyLeaderboard(Call c)
    {
        lock (c.State)
        {
            var bets = c.State.DiceRounds.Append(c.State.DiceNow()).Distinct().SelectMany(r => r.Bets).Where(b => b.At.Date == DateTime.Today);
            return Reply.Ok(("list", bets.GroupBy(b => b.Player).Select(g => new { displayName = Name(g.Key), totalBet = g.Sum(b => b.Amount) })
                .OrderByDescending(p => p.totalBet).Take(20).ToList()));
        }
    }
}
