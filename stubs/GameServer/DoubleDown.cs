// Stand-in for the game's servers (not the real server's rules): the double down (any .svc:
// DoubleDownGetInfo, DoubleDownStart, DoubleDownPlay) and the AWS API's spin and double down
// (POST /dev/201, /dev/201/dd, JSON bodies; an AWS refusal is {"message": …}).
// The double-down window is open in minutes 0-14 of each hour. A round doubles or clears its stake, at
// most 4 times; the side is drawn at random. The AWS spin draws 15 symbols; a line of 3-5 equal symbols
// from the left pays lineValue x 5/20/100 (bonus: the peach bonus with 10 picks besides the keys, seven:
// free spins).
using System.Text.Json;

using static GameServer.Sessions;

namespace GameServer;

public class DoubleDownRound { public string Id, Name; public long Stake; public int Round, Side = -1; }

public partial class State
{
    public readonly Dictionary<string, DoubleDownRound> DoubleDowns = new();
    public DateTime? DoubleDownNow;   // the clock of the window; null: the machine's
    public string[] AwsNextBoard;     // the next AWS spin's 15 symbols; null: drawn at random
    public readonly List<string> AwsSpins = new();   // each AWS spin's returnJSON
}

public static class DoubleDown
{
    const int MaxRounds = 4;
    static readonly string[] symbols = { "crown", "seven", "bell", "star", "clover", "apple", "bonus" };
    static readonly string[] picks = { "gold", "key", "chest_10", "chest_15", "chest_20" };
    // Rows (0-2) of columns 0-4 of each pay line; the board is row * 5 + column.
    static readonly int[][] lines =
    {
        [1, 1, 1, 1, 1], [0, 0, 0, 0, 0], [2, 2, 2, 2, 2], [0, 1, 2, 1, 0], [2, 1, 0, 1, 2],
        [0, 0, 1, 2, 2], [2, 2, 1, 0, 0], [1, 0, 1, 2, 1], [1, 2, 1, 0, 1], [1, 0, 0, 0, 1],
        [1, 2, 2, 2, 1], [0, 1, 0, 1, 0], [2, 1, 2, 1, 2], [1, 1, 0, 1, 1], [1, 1, 2, 1, 1],
        [0, 1, 1, 1, 0], [2, 1, 1, 1, 2], [0, 2, 0, 2, 0], [2, 0, 2, 0, 2], [0, 2, 2, 2, 0],
    };

    [Service("DoubleDownGetInfo")]
    public static object GetInfo(Call c)
    {
        var now = c.State.DoubleDownNow ?? DateTime.Now;
        int s = now.Minute * 60 + now.Second;
        return s < 900 ? Reply.Ok(("finishIn", 900 - s), ("startIn", 0)) : Reply.Ok(("finishIn", 0), ("startIn", 3600 - s));
    }

    static DoubleDownRound NewRound(State st, Account a, long stake)
    {
        var r = new DoubleDownRound { Id = Guid.NewGuid().ToString("N"), Name = a.Name, Stake = stake };
        st.DoubleDowns[r.Id] = r;
        return r;
    }

    // One gamble: the side drawn (0 pig, 1 the other) wins double the stake for a player on it; the AWS
    // double down names no side, so there the pig side wins.
    static string Play(State st, Account a, string ddId, int choice, out DoubleDownRound r)
    {
        if (ddId == null || !st.DoubleDowns.TryGetValue(ddId, out r) || r.Name != a.Name) { r = null; return "Lượt gấp đôi không tồn tại"; }
        if (r.Stake <= 0 || r.Round >= MaxRounds) return "Lượt gấp đôi đã kết thúc";
        r.Side = Random.Shared.Next(2);
        bool win = r.Side == choice;
        st.Change(a, win ? r.Stake : -r.Stake, $"Gấp đôi #{r.Id[..8]} vòng {r.Round + 1}");
        r.Stake = win ? r.Stake * 2 : 0;
        r.Round++;
        return null;
    }

    // DoubleDownStart/{token}/{gameId}/{winChips}: the win of the last spin (already paid) becomes the stake.
    [Service("DoubleDownStart")]
    public static object Start(Call c) => WithSession(c, c.Arg(0), a =>
        !long.TryParse(c.Arg(2), out long win) || win <= 0 || win > a.Chips ? Reply.Fail(-8, "Không có tiền thắng để gấp đôi")
            : Reply.Ok(("ddId", NewRound(c.State, a, win).Id)));

    // DoubleDownPlay/{token}/{ddId}/{0 pig | 1 the other}
    [Service("DoubleDownPlay")]
    public static object PlayWs(Call c) => WithSession(c, c.Arg(0), a =>
    {
        string error = Play(c.State, a, c.Arg(1), c.Arg(2) == "0" ? 0 : 1, out var r);
        return error != null ? Reply.Fail(-2, error) : Reply.Ok(("chips", a.Chips), ("win", r.Stake), ("round", r.Round));
    });

    internal static object Aws(Call c, Func<JsonElement, Account, object> f)
    {
        JsonElement body;
        try { body = JsonDocument.Parse(c.Body).RootElement; } catch (JsonException) { return Message("Yêu cầu không hợp lệ"); }
        lock (c.State)
        {
            var a = c.State.Find(Text(body, "userId"));
            return a == null ? Message("Người chơi không tồn tại") : f(body, a);
        }
    }

    internal static string Text(JsonElement body, string key) => body.TryGetProperty(key, out var v) ? v.ToString() : null;

    internal static Dictionary<string, object> Message(string m) => new() { ["message"] = m };

    // {"userId","gameId","ddId","amount"}: the stake is the server's own.
    [Service("/dev/201/dd")]
    public static object AwsDoubleDown(Call c) => Aws(c, (body, a) =>
    {
        string error = Play(c.State, a, Text(body, "ddId"), 0, out var r);
        return error != null ? Message(error) : new Dictionary<string, object> { ["ddId"] = r.Id, ["returnAmount"] = r.Stake };
    });

    // {"userId","gameId","bets":[line indexes 0-19],"lineValue"}
    [Service("/dev/201")]
    public static object AwsSpin(Call c) => Aws(c, (body, a) =>
    {
        var bets = body.TryGetProperty("bets", out var b) && b.ValueKind == JsonValueKind.Array ? b.EnumerateArray().Select(e => e.GetInt32()).Where(i => i >= 0 && i < 20).Distinct().ToList() : new();
        if (!long.TryParse(Text(body, "lineValue"), out long lineValue) || lineValue <= 0 || bets.Count == 0) return Message("Mức cược không hợp lệ");
        if (a.Chips < lineValue * bets.Count) return Message("Bạn không đủ Sao để quay");
        var board = c.State.AwsNextBoard ?? Enumerable.Range(0, 15).Select(_ => symbols[Random.Shared.Next(symbols.Length)]).ToArray();
        c.State.AwsNextBoard = null;
        var spin = new Dictionary<string, object> { ["board"] = board };
        long total = 0;
        bool bonus = false;
        foreach (int i in bets)
        {
            var cells = lines[i].Select((row, col) => row * 5 + col).ToArray();
            int n = 1;
            while (n < 5 && board[cells[n]] == board[cells[0]]) n++;
            if (n < 3) continue;
            string s = board[cells[0]];
            long amount = s == "bonus" || s == "seven" ? 0 : lineValue * (n == 3 ? 5 : n == 4 ? 20 : 100);
            string payout = s == "crown" && n == 5 ? "jackpot" : s == "bonus" ? (n == 5 ? "daovang_5" : "daovang")
                : s == "seven" ? (n == 3 ? "freespin" : n == 4 ? "freespin_5" : "freespin_15") : s + "_" + n;
            bonus |= s == "bonus";
            total += amount;
            spin[i.ToString()] = new Dictionary<string, object> { ["payout_index"] = cells[..n], ["payout"] = payout, ["payout_amount"] = amount };
        }
        if (bonus)
        {
            var daovang = new List<string>();
            while (daovang.Count(p => p != "key") < 10) daovang.Add(picks[Random.Shared.Next(picks.Length)]);
            spin["daovang"] = daovang.Select(p => new Dictionary<string, object> { [p] = p == "key" ? 1 : p == "gold" ? 4 * lineValue : int.Parse(p[6..]) * lineValue }).ToList();
        }
        spin["total_return"] = total;
        c.State.Change(a, total - lineValue * bets.Count, "Quay AWS");
        string json = JsonSerializer.Serialize(spin);
        c.State.AwsSpins.Add(json);
        return new Dictionary<string, object> { ["ddId"] = NewRound(c.State, a, total).Id, ["returnJSON"] = json };
    });
}
