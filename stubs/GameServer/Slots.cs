// Stand-in for the game's servers (not the real server's rules): the slot rooms on the four slot services
// (SKVTCService rooms 1-3, TQSService 101-103, TDKService 201-204, TNSService 301 with the jackpots 301-303).
// JoinSlots/LeaveSlots keep the player's room, lines (all at first) and free spins. SpinMobileCp2/SpinMJ draw the
// reels, and now and then a paying line of a random type (0 chips, 1 jackpot, 2 bonus game, 3 free spins), at
// random with no pay table of its own; a bonus round waits in State.Bonuses for AutoBonusGame. The stake (bet x
// lines, nothing on a free spin) and the win go through State.Change. GetSpinHistory pages the player's spins on
// that service, 10 a page, newest first.
using System.Text.Json;

namespace GameServer;

public class SlotPlayer
{
    public int Room;
    public readonly Dictionary<string, int[]> BetLines = new(StringComparer.OrdinalIgnoreCase);
    public int FreeSpins;
    public readonly List<Dictionary<string, object>> Spins = new();
}

public partial class State
{
    public readonly Dictionary<int, (string Svc, int Bet)> SlotRooms = new()
    {
        [1] = ("SKVTCService.svc", 100), [2] = ("SKVTCService.svc", 1000), [3] = ("SKVTCService.svc", 10000),
        [101] = ("TQSService.svc", 100), [102] = ("TQSService.svc", 1000), [103] = ("TQSService.svc", 10000),
        [201] = ("TDKService.svc", 100), [202] = ("TDKService.svc", 500), [203] = ("TDKService.svc", 1000), [204] = ("TDKService.svc", 10000),
        [301] = ("TNSService.svc", 1000),
    };
    public static readonly Dictionary<int, long> SlotJackpotStart = new()
    {
        [1] = 5_000_000, [2] = 50_000_000, [3] = 500_000_000, [101] = 5_000_000, [102] = 50_000_000, [103] = 500_000_000,
        [201] = 5_000_000, [202] = 25_000_000, [203] = 50_000_000, [204] = 500_000_000, [301] = 50_000_000, [302] = 20_000_000, [303] = 5_000_000,
    };
    public readonly Dictionary<int, long> SlotJackpots = new(SlotJackpotStart);
    public readonly Dictionary<string, SlotPlayer> SlotPlayers = new(StringComparer.OrdinalIgnoreCase);

    public SlotPlayer SlotPlayer(Account a)
    {
        lock (this) return SlotPlayers.TryGetValue(a.Name, out var p) ? p : SlotPlayers[a.Name] = new SlotPlayer();
    }
}

public static class Slots
{
    static object WithSession(Call c, string token, Func<Account, SlotPlayer, object> f)
    {
        return Sessions.WithSession(c, token, a => f(a, c.State.SlotPlayer(a)));
    }

    [Service("JoinSlots")]
    public static object JoinSlots(Call c) => WithSession(c, c.Arg(0), (a, p) =>
    {
        if (!int.TryParse(c.Arg(1), out int room) || !c.State.SlotRooms.TryGetValue(room, out var r) || !r.Svc.Equals(c.Svc, StringComparison.OrdinalIgnoreCase))
            return Reply.Fail(-2, "Phòng không tồn tại");
        p.Room = room;
        var lines = p.BetLines.GetValueOrDefault(c.Svc) ?? Enumerable.Range(1, room == 301 ? 15 : 20).ToArray();
        return Reply.Ok(("slotsInfo", new Dictionary<string, object> { ["bet"] = r.Bet, ["jackpot"] = c.State.SlotJackpots[room] }),
            ("userInfo", new Dictionary<string, object> { ["betLines"] = lines, ["freeSpins"] = p.FreeSpins }));
    });

    [Service("LeaveSlots")]
    public static object LeaveSlots(Call c) => WithSession(c, c.Arg(0), (a, p) => { p.Room = 0; return Reply.Ok(); });

    [Service("SpinMobileCp2")]
    public static object SpinMobileCp2(Call c) => Spin(c, false);

    [Service("SpinMJ")]
    public static object SpinMJ(Call c) => Spin(c, true);

    static object Spin(Call c, bool tns) => WithSession(c, c.Field("token"), (a, p) =>
    {
        var st = c.State;
        if (p.Room == 0 || !st.SlotRooms[p.Room].Svc.Equals(c.Svc, StringComparison.OrdinalIgnoreCase)) return Reply.Fail(-3, "Bạn chưa vào phòng");
        int[] lines;
        try { lines = JsonSerializer.Deserialize<int[]>(c.Field("betLines") ?? ""); } catch (JsonException) { lines = null; }
        int max = tns ? 15 : 20;
        if (lines == null || lines.Length == 0 || lines.Any(l => l < 1 || l > max) || lines.Distinct().Count() != lines.Length)
            return Reply.Fail(-8, "Dòng cược không hợp lệ");
        int bet = st.SlotRooms[p.Room].Bet;
        long stake = (long)bet * lines.Length;
        bool free = p.FreeSpins > 0;
        if (!free && a.Chips < stake) return Reply.Fail(-6, "Bạn không có đủ sao để quay");
        if (free) p.FreeSpins--; else st.SlotJackpots[p.Room] += stake / 100;
        p.BetLines[c.Svc] = lines;

        var rnd = Random.Shared;
        var slots = Enumerable.Range(0, 5).Select(_ => Enumerable.Range(0, 3).Select(_ => rnd.Next(1, tns ? 13 : 8)).ToList()).ToList();
        List<object> payLines = null;
        long win = 0;
        int freeSpins = 0, jackpotId = -1;
        Dictionary<string, object> bonus = null;
        if (rnd.Next(3) == 0)
        {
            payLines = new();
            foreach (int line in lines.OrderBy(_ => rnd.Next()).Take(rnd.Next(1, 4)))
            {
                int n = rnd.Next(3, 6), type = new[] { 0, 0, 0, 0, 0, 0, 1, 2, 2, 3, 3 }[rnd.Next(11)], symbol = rnd.Next(1, tns ? 13 : 8);
                var matched = new List<int>();
                for (int reel = 0; reel < n; reel++)
                {
                    int row = rnd.Next(3);
                    slots[reel][row] = symbol;
                    matched.Add(row * 5 + reel);
                }
                long lineWin = 0;
                if (type == 0) lineWin = (long)bet * rnd.Next(2, 21);
                else if (type == 1 && jackpotId < 0)
                {
                    jackpotId = tns ? rnd.Next(3) : 0;
                    int pot = tns ? 301 + jackpotId : p.Room;
                    lineWin = st.SlotJackpots[pot];
                    st.SlotJackpots[pot] = State.SlotJackpotStart[pot];
                }
                else if (type == 2 && bonus == null)
                {
                    var data = new List<int>();
                    for (int i = 0; i < 10; i++)
                    {
                        if (rnd.Next(5) == 0) data.Add(1);
                        if (rnd.Next(2) == 0) data.Add(4); else { data.Add(2); data.Add(5 * rnd.Next(2, 5)); }
                    }
                    bonus = new() { ["gameId"] = c.Svc.Replace("Service.svc", ""), ["times"] = 1, ["data"] = data };
                    st.Bonuses[a.Name] = new PendingBonus(bet, 1, data);
                }
                else if (type == 3) freeSpins += rnd.Next(5, 11);
                win += lineWin;
                payLines.Add(new Dictionary<string, object> { ["line"] = line, ["matched"] = matched, ["type"] = type, ["winChips"] = lineWin });
            }
        }
        p.FreeSpins += freeSpins;
        st.Change(a, win - (free ? 0 : stake), $"Quay slot phòng {p.Room}");
        p.Spins.Insert(0, new() { ["svc"] = c.Svc, ["time"] = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"), ["slotsId"] = p.Room % 100, ["bet"] = stake, ["prize"] = payLines?.Count ?? 0, ["winChips"] = win });

        var result = new Dictionary<string, object>
        {
            ["freeSpins"] = freeSpins, ["winChips"] = win, ["slots"] = slots, ["payLines"] = payLines, ["bonusGame"] = bonus,
        };
        var reply = Reply.Ok(("chips", a.Chips), ("coins", a.Coins));
        if (tns)
        {
            result["isWinJackpots"] = Enumerable.Range(0, 3).Select(k => k == jackpotId).ToList();
            reply["jackpots"] = new[] { 301, 302, 303 }.Select(id => new Dictionary<string, object> { ["id"] = id, ["value"] = st.SlotJackpots[id] }).ToList();
        }
        else
        {
            result["isWinJackpot"] = jackpotId >= 0;
            reply["jackpot"] = st.SlotJackpots[p.Room];
        }
        reply["result"] = result;
        return reply;
    });

    [Service("GetSpinHistory")]
    public static object GetSpinHistory(Call c) => WithSession(c, c.Arg(0), (a, p) =>
    {
        if (!int.TryParse(c.Arg(1), out int page) || page < 1) return Reply.Fail(-8, "Trang không hợp lệ");
        var mine = p.Spins.Where(s => c.Svc.Equals((string)s["svc"], StringComparison.OrdinalIgnoreCase)).ToList();
        page = Math.Min(page, Math.Max(1, (mine.Count + 9) / 10));
        return Reply.Ok(("page", page), ("data", mine.Skip((page - 1) * 10).Take(10).ToList()));
    });
}
