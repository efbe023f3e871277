// Stand-in for the game's servers (not the real server's rules): the account services (GameService.svc), the
// game login and the balance/exchange calls (any .svc). The remote text config (PlayerPrefs vqsResources) is
// Data/config.txt, served at /Content/config.txt; its image lines point at /Content/images/*.png (blank images).
// OTPs are drawn at random, printed and kept in Account.Otp; GET /sms/otp/{account} issues one (the SMS "VQS OTP").
// Payments are billing: a card or an in-app transaction pays only if a test's own call put it in State.Cards or
// State.PaidPurchases.
using System.Security.Cryptography;
using System.Text;

using static GameServer.Sessions;

namespace GameServer;

public static class Accounts
{
    static readonly Dictionary<string, int> packCoins = new() { ["vn.seltarex.vqmm.pack1"] = 20, ["vn.seltarex.vqmm.pack2"] = 50, ["vn.seltarex.vqmm.pack3"] = 100, ["vn.seltarex.vqmm.pack4"] = 200 };

    static object Fail(int code, string message) => Reply.Fail(code, message);

    static object WithPassword(Call c, string name, string password, Func<Account, object> f)
    {
        lock (c.State)
        {
            var a = c.State.Find(name);
            return a == null ? Fail(-2, "Tài khoản không tồn tại") : a.Password != password ? Fail(-3, "Mật khẩu không đúng") : f(a);
        }
    }

    static object LoginReply(Call c, Account a)
    {
        var s = c.State.NewSession(a);
        var r = Reply.Ok(("sessionId", s.Token), ("accessId", s.AccessId), ("userId", a.UserId), ("userName", a.Name),
            ("displayName", a.DisplayName ?? ""), ("ipAddress", c.Ip), ("phone", a.Phone ?? ""), ("flag", 0));
        if (!string.IsNullOrEmpty(a.Email)) r["email"] = a.Email;
        return r;
    }

    [Service("Login")]
    public static object Login(Call c) => WithPassword(c, c.Arg(2), c.Arg(3), a => LoginReply(c, a));

    [Service("Login2")]
    public static object Login2(Call c) => WithPassword(c, c.Field("accountName"), c.Field("password"), a =>
    {
        if (a.Activated && !a.OtpLogin) return LoginReply(c, a);
        c.State.IssueOtp(a);
        return Reply.Ok(("userName", a.Name), ("phone", a.Phone ?? ""), ("flag", a.Activated ? 11 : 10));
    });

    [Service("ConfirmAndLogin2")]
    public static object ConfirmAndLogin2(Call c) => WithPassword(c, c.Field("accountName"), c.Field("password"), a =>
    {
        if (!c.State.UseOtp(a, c.Field("otpCode"))) return Fail(-5, "Mã xác thực không đúng");
        a.Activated = true;
        return LoginReply(c, a);
    });

    [Service("UpdateUserInfo2")]
    public static object UpdateUserInfo2(Call c) => WithPassword(c, c.Field("accountName"), c.Field("password"), a =>
    {
        a.DisplayName = c.Field("displayName") ?? a.DisplayName;
        a.Phone = c.Field("phone") ?? a.Phone;
        return Reply.Ok();
    });

    static object Register(Call c, string name, string display, string email, string phone, string password, bool activated)
    {
        if (string.IsNullOrWhiteSpace(name) || string.IsNullOrEmpty(password)) return Fail(-8, "Bạn chưa nhập tên đăng nhập hoặc mật khẩu");
        lock (c.State)
        {
            if (c.State.Find(name) != null) return Fail(-4, "Tên đăng nhập đã tồn tại");
            var a = c.State.Create(name.Trim(), password, email, phone, display, activated);
            if (!activated) c.State.IssueOtp(a);
            return Reply.Ok();
        }
    }

    [Service("Register")]
    public static object Register(Call c) => Register(c, c.Arg(0), null, c.Arg(1), c.Arg(2), c.Arg(3), true);

    [Service("Register2")]
    public static object Register2(Call c) =>
        Register(c, c.Field("accountName"), c.Field("displayName"), c.Field("email"), c.Field("phone"), c.Field("password"), false);

    [Service("ActivateAccount2")]
    public static object ActivateAccount2(Call c)
    {
        lock (c.State)
        {
            var a = c.State.Find(c.Arg(0));
            if (a == null) return Fail(-2, "Tài khoản không tồn tại");
            if (!c.State.UseOtp(a, c.Arg(1))) return Fail(-5, "Mã xác thực không đúng");
            a.Activated = true;
            return Reply.Ok();
        }
    }

    [Service("ResendEmail")]
    public static object ResendEmail(Call c)
    {
        Console.WriteLine($"Verification e-mail to {c.Arg(0)}");
        return Reply.Ok();
    }

    [Service("/sms/otp/", Prefix = true)]
    public static object SmsOtp(Call c)
    {
        var a = c.State.Find(c.Path["/sms/otp/".Length..]);
        return a == null ? Fail(-2, "Tài khoản không tồn tại") : Reply.Ok(("otp", c.State.IssueOtp(a)));
    }

    [Service("RecoverPassword2")]
    public static object RecoverPassword2(Call c)
    {
        var a = c.State.Find(c.Arg(0));
        if (a == null) return Fail(-2, "Tài khoản không tồn tại");
        c.State.IssueOtp(a);
        return Reply.Ok(("userName", a.Name), ("phone", a.Phone ?? ""));
    }

    [Service("ConfirmAndRecoverPassword2")]
    public static object ConfirmAndRecoverPassword2(Call c)
    {
        lock (c.State)
        {
            var a = c.State.Find(c.Field("accountName"));
            if (a == null) return Fail(-2, "Tài khoản không tồn tại");
            if (string.IsNullOrEmpty(c.Field("password"))) return Fail(-8, "Bạn chưa nhập mật khẩu");
            if (!c.State.UseOtp(a, c.Field("otpCode"))) return Fail(-5, "Mã xác thực không đúng");
            a.Password = c.Field("password");
            return Reply.Ok();
        }
    }

    [Service("ChangeLoginPassword")]
    public static object ChangeLoginPassword(Call c) => WithSession(c, c.Field("sessionId"), a =>
    {
        if (a.Password != c.Field("oldPassword")) return Fail(-3, "Mật khẩu cũ không đúng");
        if (string.IsNullOrEmpty(c.Field("newPassword"))) return Fail(-8, "Bạn chưa nhập mật khẩu mới");
        a.Password = c.Field("newPassword");
        return Reply.Ok();
    });

    [Service("Logout")]
    public static object Logout(Call c)
    {
        lock (c.State) c.State.Sessions.Remove(c.Arg(1) ?? "");
        return Reply.Ok();
    }

    [Service("LoginMobile3")]
    public static object LoginMobile3(Call c) => WithSession(c, c.Field("token"), a =>
        Reply.Ok(("displayName", string.IsNullOrEmpty(a.DisplayName) ? a.Name : a.DisplayName), ("chips", a.Chips), ("coins", a.Coins)));

    [Service("GetUserMoney")]
    public static object GetUserMoney(Call c) => WithSession(c, c.Arg(1), a =>
        Reply.Ok(("chips", a.Chips), ("acc1Chips", a.Acc1Chips), ("acc2Chips", a.Acc2Chips)));

    [Service("GetUserBalance4")]
    public static object GetUserBalance4(Call c) => WithSession(c, c.Arg(1), a => Reply.Ok(("chips", a.Chips), ("coins", a.Coins)));

    static object Exchange(Call c, bool run) => WithSession(c, c.Arg(0), a =>
    {
        long trn = a.Chips / 1000 * 1000, rcv = trn / 1000;
        if (!run) return Reply.Ok(("trnChips", trn), ("total", a.Chips + a.Coins * 1000), ("coins", a.Coins), ("chips", a.Chips), ("rcvCoins", rcv));
        if (trn == 0) return Fail(-6, "Bạn không có đủ Sao để đổi sang Vcoin");
        c.State.Change(a, -trn, $"Đổi {trn} Sao sang {rcv} Vcoin");
        a.Coins += rcv;
        return Reply.Ok(("trnChips", trn), ("rcvCoins", rcv));
    });

    [Service("PrepareTransferChips4")]
    public static object PrepareTransferChips4(Call c) => Exchange(c, false);

    [Service("ChipsToCoins")]
    public static object ChipsToCoins(Call c) => Exchange(c, true);

    [Service("CardCharging")]
    public static object CardCharging(Call c) => WithSession(c, c.Arg(1), a =>
    {
        string card = c.Arg(2), pin = c.Arg(3), serial = c.Arg(4);
        if (!c.State.Cards.TryGetValue($"{card}/{pin}/{serial}", out int value)) return Fail(-8, "Thẻ không hợp lệ");
        if (!c.State.UsedCards.Add(card + "/" + pin)) return Fail(-9, "Thẻ đã được sử dụng");
        int coin = value / 1000;
        c.State.Change(a, coin * 1000L, $"Nạp thẻ {card} {value}");
        return Reply.Ok(("value", value), ("coin", coin));
    });

    static object Award(Call c, Account a, Dictionary<int, long> rates, List<Request> list, string provider, string money, string details)
    {
        if (!int.TryParse(money, out int m) || !rates.TryGetValue(m, out long deposit)) return Fail(-8, "Mức đổi thưởng không hợp lệ");
        if (a.Chips < deposit) return Fail(-6, "Bạn không đủ Sao để đổi thưởng");
        var r = new Request(c.State.NextRequestId(), a.Name, provider, m, deposit, details, DateTime.Now);
        list.Add(r);
        c.State.Change(a, -deposit, $"Đổi thưởng #{r.RequestId} {provider} {m}");
        return Reply.Ok(("requestId", r.RequestId), ("provider", provider), ("money", m), ("deposit", deposit));
    }

    [Service("RequestCardAward")]
    public static object RequestCardAward(Call c) => WithSession(c, c.Arg(1), a =>
        Award(c, a, c.State.AwardCardRates, c.State.CardRequests, c.Arg(2), c.Arg(3), ""));

    [Service("RequestCardAward2")]
    public static object RequestCardAward2(Call c) => WithSession(c, c.Arg(1), a =>
        !c.State.UseOtp(a, c.Arg(4)) ? Fail(-5, "Mã xác thực không đúng") : Award(c, a, c.State.AwardCardRates, c.State.CardRequests, c.Arg(2), c.Arg(3), ""));

    [Service("RequestBankAward")]
    public static object RequestBankAward(Call c) => WithSession(c, c.Arg(1), a =>
        Award(c, a, c.State.AwardBankRates, c.State.BankRequests, "bank", c.Arg(2), string.Join(" | ", c.Args.Skip(3))));

    static object Transfer(Call c, bool v2, bool run) => WithSession(c, c.Field("sessionId"), a =>
    {
        var to = c.State.Find(c.Field("toUser"));
        if (to == null) return Fail(-2, "Tài khoản nhận không tồn tại");
        if (to == a) return Fail(-8, "Bạn không thể chuyển Sao cho chính mình");
        if (!long.TryParse(c.Field("amount"), out long amount) || amount <= 0) return Fail(-8, "Số Sao không hợp lệ");
        if (a.Chips < amount) return Fail(-6, "Bạn không đủ Sao để chuyển");
        if (!v2 && a.Password2 != c.Field("password2")) return Fail(-3, "Mật khẩu giao dịch không đúng");
        long fee = amount / 100;
        if (!run)
        {
            if (v2) c.State.IssueOtp(a);
            return Reply.Ok(("amount", amount - fee), ("fee", fee));
        }
        if (v2 && !c.State.UseOtp(a, c.Field("otpCode"))) return Fail(-5, "Mã xác thực không đúng");
        string note = c.Field("note") ?? "";
        c.State.Change(a, -amount, $"Chuyển Sao cho {to.Name}: {note}");
        c.State.Change(to, amount - fee, $"Nhận Sao từ {a.Name}: {note}");
        c.State.Transfers.Add(new Transfer(a.Name, to.Name, amount, fee, note, DateTime.Now));
        return Reply.Ok(("toUserId", to.UserId));
    });

    [Service("PrepareTransferStar")]
    public static object PrepareTransferStar(Call c) => Transfer(c, false, false);

    [Service("PrepareTransferStar2")]
    public static object PrepareTransferStar2(Call c) => Transfer(c, true, false);

    [Service("TransferStar")]
    public static object TransferStar(Call c) => Transfer(c, false, true);

    [Service("TransferStar2")]
    public static object TransferStar2(Call c) => Transfer(c, true, true);

    static object Gift(Call c, string token, string code, bool bonus) => WithSession(c, token, a =>
    {
        if (code == null || !c.State.GiftCodes.TryGetValue(code.Trim(), out var g)) return Fail(-7, "Mã quà tặng không hợp lệ");
        if (g.UsedBy != null) return Fail(-7, "Mã quà tặng đã được sử dụng");
        g.UsedBy = a.Name;
        c.State.Change(a, g.Amount, "Quà tặng " + g.Code, bonus);
        return bonus ? Reply.Status(0, g.Amount.ToString()) : Reply.Ok(("amount", g.Amount));
    });

    [Service("ApplyGiftCode")]
    public static object ApplyGiftCode(Call c) => Gift(c, c.Field("sessionId"), c.Field("giftCode"), false);

    [Service("UseGiftCode")]
    public static object UseGiftCode(Call c) => Gift(c, c.Arg(1), c.Arg(2), true);

    [Service("AppleIAPCharging")]
    public static object AppleIAPCharging(Call c) => WithSession(c, c.Arg(1), a =>
    {
        string data = $"serviceId={c.Arg(0)}&sessionId={c.Arg(1)}&package={c.Arg(2)}&transRef={c.Arg(3)}&secret=YOUR_IAP_SECRET";
        if (Convert.ToHexStringLower(MD5.HashData(Encoding.ASCII.GetBytes(data))) != c.Arg(4)) return Fail(-8, "Chữ ký không hợp lệ");
        if (!packCoins.TryGetValue(c.Arg(2) ?? "", out int coin)) return Fail(-8, "Gói không hợp lệ");
        if (!c.State.PaidPurchases.Contains(c.Arg(3))) return Fail(-8, "Giao dịch chưa được thanh toán");
        if (!c.State.UsedPurchases.Add(c.Arg(3))) return Fail(-9, "Giao dịch đã được xử lý");
        c.State.Change(a, coin * 1000L, "Mua gói " + c.Arg(2));
        return Reply.Ok(("coin", coin));
    });

    [Service("GetUserTranList")]
    public static object GetUserTranList(Call c) => WithSession(c, c.Arg(1), a => Reply.Ok(("list", a.History.AsEnumerable().Reverse()
        .Select(t => new { tranId = t.TranId, time = t.Time.ToString("dd/MM/yyyy HH:mm:ss"), change = t.Change, balance = t.Balance, desc = t.Desc }).ToList())));
}
