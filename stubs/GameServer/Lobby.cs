// Stand-in for the game's servers (not the real server's rules): the lobby services (any .svc) — the settings
// (GetSettings2: rates, the start-up ad and lobby banners as blank images, the remote config at /Content/config.txt,
// the version prompt and notification), the install log, the room jackpots, the player level, the inbox, the chat
// and the leaderboard.
using System.Text.Json;

using static GameServer.Sessions;

namespace GameServer;

public class UserLevel { public int Value = 1, Lines; public string Reward = ""; public int Require => Value * 1000; }
public record InboxMessage(string Title, DateTime Created, string Content) { public bool Read; }
public record ChatLine(int Id, string DisplayName, string Text);
public record Install(string ServiceId, string CpId, string DeviceUid, string Imei, string Version);
public record JackpotWinner(string Name, long Win);

public partial class State
{
    int nextChat;
    // Versions below MinVersion are refused; a LatestVersion above the game's own brings the update prompt.
    public int MinVersion = 1, LatestVersion = 1, VersionRequire = 0;
    public string VersionMessage = "Đã có phiên bản mới, bạn hãy cập nhật để chơi tiếp.", Notification;
    public bool EnableIAP = true;
    public string StartUpAds = JsonSerializer.Serialize(new { pic = Lobby.Site + "/Content/images/ads.png", link = Lobby.Site + "/event" });
    public string LobbyEvents = JsonSerializer.Serialize(new object[]
    {
        new { image = Lobby.Site + "/Content/images/event0.png", web = Lobby.Site + "/event/0", title = "Nạp thẻ nhận thưởng", code = "I" },
        new { image = Lobby.Site + "/Content/images/event1.png", web = Lobby.Site + "/event/1", title = "Đua top tuần" },
    });
    public readonly List<Install> Installs = new();
    // The last jackpot winner of each slot room, by the server's slot id.
    public readonly Dictionary<int, JackpotWinner> JackpotWinners = new() { [102] = new JackpotWinner("Demo 2", 9_500_000) };
    public readonly Dictionary<string, UserLevel> Levels = new(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, List<InboxMessage>> Inbox = new(StringComparer.OrdinalIgnoreCase)
    {
        ["demo"] = new() { new InboxMessage("Chào mừng", new DateTime(2016, 5, 1, 15, 30, 0), "Chào mừng bạn đến với trò chơi!") },
    };
    public readonly List<ChatLine> Chats = new();

    public UserLevel LevelOf(Account a) { lock (this) return Levels.TryGetValue(a.Name, out var l) ? l : Levels[a.Name] = new UserLevel(); }
    public List<InboxMessage> InboxOf(Account a) { lock (this) return Inbox.TryGetValue(a.Name, out var m) ? m : Inbox[a.Name] = new(); }

    public ChatLine AddChat(Account a, string text)
    {
        lock (this)
        {
            var c = new ChatLine(++nextChat, string.IsNullOrEmpty(a.DisplayName) ? a.Name : a.DisplayName, text);
            Chats.Add(c);
            return c;
        }
    }
}

public static class Lobby
{
    internal const string Site = "http://www.gameservice.example:8998";

    static string F(long v) => v.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture).Replace(",", ".");

    // GetSettings2/{serviceId}/{platform}/{gameVersion}
    [Service("GetSettings2")]
    public static object GetSettings2(Call c)
    {
        var s = c.State;
        if (!int.TryParse(c.Arg(2), out int version) || version < s.MinVersion) return Reply.Fail(-1, "Phiên bản không còn được hỗ trợ");
        var settings = new Dictionary<string, string>
        {
            ["cardChargingRates"] = string.Join(",", new[] { 10000, 20000, 50000, 100000, 200000, 500000 }.Select(v => F(v) + " = " + F(v))),
            ["smsChargingRates"] = string.Join(",", new[] { 100000, 50000, 30000, 20000, 15000, 10000, 5000, 2000 }.Select(v => F(v))),
            ["smsChargingSyntax"] = JsonSerializer.Serialize(new { vinaphone = "NAP {0} {1}", mobifone = "NAP {0} {1}", viettel = "NAP {0} {1}" }),
            ["awardCardRates"] = State.RatesText(s.AwardCardRates),
            ["awardBankRates"] = State.RatesText(s.AwardBankRates),
            ["versionUrl"] = Site + "/Content/version.txt",
            ["versionLink"] = Site + "/download",
            ["startUpAds"] = s.StartUpAds,
            ["agentList"] = JsonSerializer.Serialize(new[] { new { name = "Đại lý 1", username = "demo2", phone = "0900000002", addr = "Hà Nội", guaranty = "10.000.000" } }),
            ["payTableUrl"] = JsonSerializer.Serialize(new[] { 1, 2, 3, 101, 102, 103, 201, 202, 203, 204, 301 }.ToDictionary(i => i.ToString(), i => $"{Site}/Content/images/paytable{i}.png")),
            ["enableIAP"] = s.EnableIAP ? "1" : "0",
            ["lobbyContact"] = "1900 0000",
            ["lobbyEvents"] = s.LobbyEvents,
            ["vqsResources"] = Site + "/Content/config.txt",
            ["version"] = s.LatestVersion.ToString(),
            ["versionMessage"] = s.VersionMessage,
            ["versionRequire"] = s.VersionRequire.ToString(),
        };
        if (s.Notification != null) settings["notification"] = s.Notification;
        return Reply.Ok(("settings", settings.Select(p => new { name = p.Key, value = p.Value }).ToList()));
    }

    // LogInstall/{serviceId}/{cpId}/{deviceUid}/{imei}/{gameVersion}
    [Service("LogInstall")]
    public static object LogInstall(Call c)
    {
        lock (c.State) c.State.Installs.Add(new Install(c.Arg(0), c.Arg(1)?.Trim(), c.Arg(2), c.Arg(3)?.Trim(), c.Arg(4)));
        return Reply.Ok();
    }

    // The slot rooms' jackpots (Slots.cs); 302 and 303, the 15-line room's other two, come with its spins.
    [Service("GetGameInfo")]
    public static object GetGameInfo(Call c)
    {
        lock (c.State)
            return Reply.Ok(("slotsInfo", c.State.SlotJackpots.Where(j => j.Key <= 301).Select(j => new
            {
                slotsId = j.Key, jackpot = j.Value,
                winner = c.State.JackpotWinners.TryGetValue(j.Key, out var w) ? new { name = w.Name, win = w.Win } : null,
            }).ToList()));
    }

    // GetUserLevel/{token}: a pending level-up reward is reported once.
    [Service("GetUserLevel")]
    public static object GetUserLevel(Call c) => WithSession(c, c.Arg(0), a =>
    {
        var l = c.State.LevelOf(a);
        var r = Reply.Ok(("level", l.Value), ("lines", l.Lines), ("require", l.Require), ("reward", l.Reward));
        l.Reward = "";
        return r;
    });

    // NewUserMessages/{serviceId}/{token}: the unread count, a bare number.
    [Service("NewUserMessages")]
    public static object NewUserMessages(Call c) => WithSession(c, c.Arg(1), a => c.State.InboxOf(a).Count(m => !m.Read));

    [Service("GetUserMessages")]
    public static object GetUserMessages(Call c) => WithSession(c, c.Arg(1), a =>
    {
        var list = c.State.InboxOf(a);
        list.ForEach(m => m.Read = true);
        return Reply.Ok(("messages", list.Select(m => new { title = m.Title, created = m.Created.ToString("s"), content = m.Content }).ToList()));
    });

    // GetChat/{lastId}: the lines after lastId, oldest first (at most the last 50).
    [Service("GetChat")]
    public static object GetChat(Call c)
    {
        int.TryParse(c.Arg(0), out int last);
        lock (c.State) return c.State.Chats.Where(m => m.Id > last).TakeLast(50).Select(m => new { id = m.Id, displayName = m.DisplayName, chat = m.Text }).ToList();
    }

    // AddChat/{token}, POST chat=...
    [Service("AddChat")]
    public static object AddChat(Call c) => WithSession(c, c.Arg(0), a =>
        string.IsNullOrWhiteSpace(c.Field("chat")) ? Reply.Fail(-8, "Bạn chưa nhập nội dung") : Reply.Ok(("id", c.State.AddChat(a, c.Field("chat")).Id)));

    // The richest players, names in bold.
    [Service("GetLeaderBoard")]
    public static object GetLeaderBoard(Call c)
    {
        lock (c.State)
            return c.State.Accounts.Values.OrderByDescending(a => a.Chips).Take(10)
                .Select((a, i) => $"{i + 1}. <b>{(string.IsNullOrEmpty(a.DisplayName) ? a.Name : a.DisplayName)}</b> {F(a.Chips)}").ToList();
    }
}
