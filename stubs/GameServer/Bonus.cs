// Stand-in for the game's servers (not the real server's rules): the automatic payout of a bonus game.
// AutoBonusGame/{token} (any .svc) pays the account's pending bonus round, which the spin that drew it keeps in
// State.Bonuses[account name]; the win is reckoned as the game does it on the device (1 raises the multiplier,
// 4 pays 4 × bet, 2 then 10/15/20 pays that many × bet, each times the multiplier). The AWS POST /dev/201/bonus
// credits the amount the game sends ({"userId","gameId","amount"}) to the account userId.
using static GameServer.Sessions;

namespace GameServer;

public record PendingBonus(int Bet, int Multiplier, IReadOnlyList<int> Data);

public partial class State
{
    public readonly Dictionary<string, PendingBonus> Bonuses = new(StringComparer.OrdinalIgnoreCase);
}

public static class Bonus
{
    public static long Win(PendingBonus b)
    {
        long win = 0;
        int mult = b.Multiplier;
        for (int i = 0; i < b.Data.Count; i++)
            switch (b.Data[i])
            {
                case 1: mult++; break;
                case 4: win += 4L * b.Bet * mult; break;
                case 2:
                    int coin = ++i < b.Data.Count ? b.Data[i] : 0;
                    if (coin is 10 or 15 or 20) win += (long)coin * b.Bet * mult;
                    break;
            }
        return win;
    }

    [Service("AutoBonusGame")]
    public static object AutoBonusGame(Call c) => WithSession(c, c.Arg(0), a =>
    {
        if (!c.State.Bonuses.Remove(a.Name, out var b)) return Reply.Fail(-2, "Bạn không có lượt chơi thưởng");
        long win = Win(b);
        c.State.Change(a, win, "Thưởng trò chơi phụ");
        return Reply.Ok(("winChips", win), ("chips", a.Chips));
    });

    [Service("/dev/201/bonus")]
    public static object AwsBonus(Call c) => DoubleDown.Aws(c, (body, a) =>
    {
        if (!long.TryParse(DoubleDown.Text(body, "amount"), out long amount) || amount < 0) return DoubleDown.Message("Invalid amount");
        c.State.Change(a, amount, "Thưởng trò chơi phụ " + DoubleDown.Text(body, "gameId"));
        return new Dictionary<string, object> { ["userId"] = a.Name, ["amount"] = amount, ["balance"] = a.Chips };
    });
}
