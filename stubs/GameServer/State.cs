// Stand-in for the game's servers (not the real server's rules): the in-memory state. Each area adds its own
// fields in its own partial file (field initializers only, no constructor); lock the State object around changes.
namespace GameServer;

public class Account
{
    public string Name, Password, Password2, Email, Phone, DisplayName, Otp;
    public int UserId;
    public bool Activated = true, OtpLogin;
    public long Acc1Chips, Acc2Chips, Coins;
    public readonly List<Tran> History = new();

    // chips = main (acc1) + bonus (acc2); a spend takes from the main account first.
    public long Chips
    {
        get => Acc1Chips + Acc2Chips;
        set
        {
            long d = value - Chips;
            if (d >= 0 || Acc1Chips + d >= 0) Acc1Chips += d;
            else { Acc2Chips += Acc1Chips + d; Acc1Chips = 0; }
        }
    }
}

public record Tran(int TranId, DateTime Time, long Change, long Balance, string Desc);
public record Session(string Token, string AccessId, string Name);
public record Transfer(string From, string To, long Amount, long Fee, string Note, DateTime Time);
public record Request(int RequestId, string Name, string Provider, long Money, long Deposit, string Details, DateTime Time);
public class GiftCode { public string Code; public long Amount; public string UsedBy; }

public partial class State
{
    int nextUserId = 1002, nextTran, nextRequest;
    public readonly Dictionary<string, Account> Accounts = new(StringComparer.OrdinalIgnoreCase)
    {
        ["demo"] = new Account { Name = "demo", Password = "123456", Password2 = "123456", DisplayName = "Demo", Email = "demo@example.com", Phone = "0900000001", UserId = 1001, Acc1Chips = 1_000_000 },
        ["demo2"] = new Account { Name = "demo2", Password = "123456", Password2 = "123456", DisplayName = "Demo 2", Email = "demo2@example.com", Phone = "0900000002", UserId = 1002, Acc1Chips = 500_000 },
        // TestRest's AWS spin plays as "tester".
        ["tester"] = new Account { Name = "tester", Password = "123456", Password2 = "123456", DisplayName = "Tester", UserId = 1000, Acc1Chips = 1_000_000 },
    };
    public readonly Dictionary<string, Session> Sessions = new();
    public readonly Dictionary<string, GiftCode> GiftCodes = new[] { ("QUA100K", 100_000), ("QUA50K", 50_000), ("QUA10K", 10_000) }
        .ToDictionary(g => g.Item1, g => new GiftCode { Code = g.Item1, Amount = g.Item2 }, StringComparer.OrdinalIgnoreCase);
    public readonly List<Transfer> Transfers = new();
    public readonly List<Request> CardRequests = new(), BankRequests = new();
    public readonly HashSet<string> UsedCards = new(), UsedPurchases = new();
    // Nothing is paid unless a test's own call put it here: a card ("kind/pin/serial" = its value), a completed
    // in-app transaction.
    public readonly Dictionary<string, int> Cards = new();
    public readonly HashSet<string> PaidPurchases = new();
    // Award rates, money (VNĐ) = stars deposited; GetSettings sends them as awardCardRates / awardBankRates (RatesText).
    public readonly Dictionary<int, long> AwardCardRates = new() { [10000] = 12000, [20000] = 24000, [50000] = 60000, [100000] = 120000, [200000] = 240000, [500000] = 600000 };
    public readonly Dictionary<int, long> AwardBankRates = new() { [500000] = 600000, [1000000] = 1200000, [2000000] = 2400000, [5000000] = 6000000 };

    public static string RatesText(Dictionary<int, long> rates) => string.Join(",", rates.Select(r => $"{r.Key}={r.Value}"));

    public Account Find(string name) { lock (this) return name != null && Accounts.TryGetValue(name.Trim(), out var a) ? a : null; }

    public Account FindBySession(string token) { lock (this) return token != null && Sessions.TryGetValue(token, out var s) ? Find(s.Name) : null; }

    public Account Create(string name, string password, string email, string phone, string displayName, bool activated)
    {
        lock (this)
        {
            var a = new Account { Name = name, Password = password, Password2 = password, Email = email ?? "", Phone = phone ?? "", DisplayName = displayName ?? "", Activated = activated, UserId = ++nextUserId };
            Accounts[name] = a;
            return a;
        }
    }

    public Session NewSession(Account a)
    {
        lock (this)
        {
            var s = new Session(Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N")[..12], a.Name);
            Sessions[s.Token] = s;
            return s;
        }
    }

    public string IssueOtp(Account a)
    {
        lock (this) a.Otp = Random.Shared.Next(1_000_000).ToString("D6");
        Console.WriteLine($"OTP for {a.Name}: {a.Otp}");
        return a.Otp;
    }

    public bool UseOtp(Account a, string otp)
    {
        lock (this)
        {
            if (a.Otp == null || a.Otp != otp?.Trim()) return false;
            a.Otp = null;
            return true;
        }
    }

    // Changes a balance and keeps a trade-history entry; a bonus credit goes to acc2Chips.
    public Tran Change(Account a, long delta, string desc, bool bonus = false)
    {
        lock (this)
        {
            if (bonus && delta > 0) a.Acc2Chips += delta; else a.Chips += delta;
            var t = new Tran(++nextTran, DateTime.Now, delta, a.Chips, desc);
            a.History.Add(t);
            return t;
        }
    }

    public int NextRequestId() { lock (this) return ++nextRequest; }
}

public static class Sessions
{
    /// <summary>Runs f for the account of the session, under the state's lock; a bad session is refused.</summary>
    public static object WithSession(Call c, string token, Func<Account, object> f)
    {
        lock (c.State)
        {
            var a = c.State.FindBySession(token);
            return a == null ? Reply.Fail(-1, "Phiên đăng nhập không hợp lệ, bạn hãy đăng nhập lại") : f(a);
        }
    }
}
