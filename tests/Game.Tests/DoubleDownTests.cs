/*
 * Tests the double-down gamble and the AWS spin path against the in-process game server and the
 * shared client `State`. Each wheel test plays one gamble on the device in room 0 through
 * `Offline` and one against the server through `Online`. The two runners share the `winChip`,
 * `round` and `z` fields with the action under test. They check chips, saved prefs, last win,
 * round count and the `playerBetDoubleDown` analytics record. The refusal and helper tests read
 * the message box through `Box` and the last analytics record through `LastEvent`.
 */
using System.Text.Json;
using GameServer;
using HutongGames.PlayMaker;
using TDK.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests;

public class DoubleDownTests : Host
{
    /// <summary>
    /// The shared outputs are wired into every play action; the runners read them after the action
    /// runs, so each test builds its actions against these same instances.
    /// </summary>
    readonly FsmString winChip = new FsmString();
    readonly FsmInt round = new FsmInt();
    readonly FsmFloat z = new FsmFloat();
    static readonly FsmEvent Win = Ev("WIN"), Lose = Ev("LOSE"), Fail = Ev("FAIL");

    /// <summary>
    /// Subclassing only to reach the protected static message text and callback FSM left by the
    /// last message box the code under test raised.
    /// </summary>
    class Box : MessageBoxBase { public static string Text => messageContent; public static Fsm Callback => callbackFsm; }

    /// <summary>
    /// Runs the action once and returns its first event that does not start with MESSAGEBOX, so a
    /// message box raised alongside a result does not hide the WIN, LOSE or FAIL event.
    /// </summary>
    static string First(FsmStateAction action, GameObject owner = null) => RunAction(action, owner).ReceivedEvents.First(e => !e.StartsWith("MESSAGEBOX"));

    /// <summary>
    /// Reads the most recent analytics record and fails the test unless its name matches, so a
    /// value check never passes on a record from an earlier step.
    /// </summary>
    static DeltaDNAManager.AnalyticsEvent LastEvent(string name)
    {
        var e = DeltaDNAManager.events.Last();
        Assert.Equal(name, e.name);
        return e;
    }

    // A win of 1000 in room 7 started on the server, then one round; checks what every skin leaves. Returns the side drawn.
    int Online(Func<FsmStateAction> play, string choice, int analyticsRoom = 7)
    {
        var account = LogIn();
        State.roomId = 7;
        State.spinResult.winChips = 1000;
        // The start must succeed first: it creates the server gamble and stores its id in
        // `State.doubledownId`, which the play action and the lookups below depend on.
        Assert.Equal("OK", First(new WSDoubleDownStart { successEvent = Ev("OK"), failEvent = Fail, wsType = WSBase.WSType.TDK }));
        Assert.Equal(1000, Server.State.DoubleDowns[State.doubledownId].Stake);
        long before = account.Chips;
        // `play` is called only now so the action reads the gamble id that was just set.
        string ev = First(play());
        var r = Server.State.DoubleDowns[State.doubledownId];
        // Side 0 is the Pig side and 1 the other side. For example, choice "Pig" with side 1 is a
        // loss: the account drops from before to before − 1000 and the last win becomes 0.
        bool win = r.Side == (choice == "Pig" ? 0 : 1);
        Assert.Equal(win ? "WIN" : "LOSE", ev);
        Assert.Equal(before + (win ? 1000 : -1000), account.Chips);
        Assert.Equal(account.Chips, State.userInfo.chips);
        Assert.Equal(win ? 2000 : 0, State.lastWinChip);
        Assert.Equal(State.lastWinChip.ToString(), winChip.Value);
        Assert.Equal((1, 1), (round.Value, State.roundDoubleDown));
        var e = LastEvent("playerBetDoubleDown");
        // Values are boxed, so the bet must be the long 1000L to compare equal; the room is passed
        // in because the 3Q wheel reports 201 rather than 7.
        Assert.Equal(new object[] { analyticsRoom, 1000L, State.lastWinChip, account.Chips }, new[] { e.values["roomId"], e.values["bet"], e.values["win"], e.values["chips"] });
        return r.Side;
    }

    // Room 0 on the device: the start resets RoundDD; the stake leaves the chips and a win brings back double.
    bool Offline(Func<FsmStateAction> play)
    {
        State.roomId = 0;
        State.userInfo.chips = 5000;
        State.lastWinChip = 1000;
        // A stale round count of 3 proves that the start resets the saved round before the play
        // sets it to 1.
        PlayerPrefs.SetInt("RoundDD", 3);
        Assert.Equal("OK", First(new WSDoubleDownStart { successEvent = Ev("OK"), failEvent = Fail }));
        bool win = First(play()) == "WIN";
        // 5000 chips with a 1000 stake: a win gives 5000 − 1000 + 2000 = 6000 and a loss 4000, and
        // the total is mirrored to the saved free/chips pref.
        Assert.Equal(win ? 6000 : 4000, State.userInfo.chips);
        Assert.Equal(State.userInfo.chips, PlayerPrefs.GetInt("free/chips"));
        Assert.Equal((1, 1, 1), (round.Value, PlayerPrefs.GetInt("RoundDD"), State.roundDoubleDown));
        Assert.Equal(win ? "2000" : "0", winChip.Value);
        Assert.Equal(win ? 2000 : 0, State.lastWinChip);
        Assert.Equal(win ? 2000L : 0L, LastEvent("playerBetDoubleDown").values["win"]);
        return win;
    }

    [Fact]
    public void CountdownFollowsTheServersWindow()
    {
        var second = new FsmFloat();
        var label = Widget<UILabel>("Time");
        string Info(int minute, int sec)
        {
            // Fixing the server clock makes the remaining seconds exact: 10:05:00 gives 600 until
            // the window closes, 10:55:30 gives 270 until it opens, and 10:20:00 gives 2400 with
            // the NONE event.
            Server.State.DoubleDownNow = new DateTime(2024, 1, 1, 10, minute, sec);
            return First(new WSGetCooldownDoubleDown { trueEvent = Ev("OPEN"), falseEvent = Ev("SOON"), nothingEvent = Ev("NONE"), Second = second });
        }
        // The clock override is global server state, so it is cleared in finally even when an
        // assertion fails.
        try
        {
            Assert.Equal("OPEN", Info(5, 0));
            Assert.Equal((600f, true), (second.Value, State.canDoubleDown));
            // `IsTimeEnd` picks the closing or opening wording, and the label formats `Second` as
            // mm:ss, so 600 becomes 10:00 and 270 becomes 04:30.
            RunAction(new SLKSetTimeCooldownDoubleDown { Second = second, SecondLabel = label, IsTimeEnd = true });
            Assert.Equal("LIỀU ĂN NHIỀU     Kết thúc sau 10:00", label.text);

            Assert.Equal("SOON", Info(55, 30));
            Assert.Equal((270f, false), (second.Value, State.canDoubleDown));
            RunAction(new SLKSetTimeCooldownDoubleDown { Second = second, SecondLabel = label, IsTimeEnd = false });
            Assert.Equal("LIỀU ĂN NHIỀU     Bắt đầu sau 04:30", label.text);

            Assert.Equal("NONE", Info(20, 0));
            Assert.Equal(2400f, second.Value);
        }
        finally { Server.State.DoubleDownNow = null; }
    }

    [Fact]
    public void PlainWheelShowsTheSideAndTheLine()
    {
        var lines = Enumerable.Range(0, 4).Select(i => Widget<UISprite>("Line" + i)).ToArray();
        FsmStateAction Play() => new WSDoubleDownPlay { LineSprites = lines, Choice = "Pig", WinChip = winChip, Round = round, ZRotation = z, winEvent = Win, loseEvent = Lose, failEvent = Fail, wsType = WSBase.WSType.TDK };
        bool win = Offline(Play);
        // The resting angle tells the sides apart: a Pig win lands within 5–36 degrees and a loss
        // within 50–84.
        Assert.InRange(z.Value, win ? 5 : 50, win ? 36 : 84);
        Assert.Equal(win ? "mobile_brownline" : null, lines[0].spriteName);
        // Cleared so the online round must set the line sprite again rather than inherit the
        // offline one.
        lines[0].spriteName = null;
        int side = Online(Play, "Pig");
        Assert.InRange(z.Value, side == 0 ? 5 : 50, side == 0 ? 36 : 84);
        Assert.Equal(side == 0 ? "mobile_brownline" : null, lines[0].spriteName);
    }

    [Fact]
    public void EightSectorWheelHighlightsTheSector()
    {
        var hls = Enumerable.Range(0, 8).Select(i => Obj("Hl" + i)).ToArray();
        var position = new FsmInt();
        FsmStateAction Play() => new WSDoubleDownPlay12 { spriteHls = hls, Choice = "Tom", WinChip = winChip, Round = round, PositionHl = position, ZRotation = z, winEvent = Win, loseEvent = Lose, failEvent = Fail, wsType = WSBase.WSType.TDK };
        void Check(int side)
        {
            // Even sectors belong to side 0 and odd sectors to side 1.
            Assert.Equal(side, position.Value % 2);
            // Each of the eight sectors spans 45 degrees with a 5–39 landing band, so sector 3
            // must stop between 140 and 174.
            Assert.InRange(z.Value, 5 + 45 * position.Value, 5 + 45 * position.Value + 34);
            // The play action leaves every highlight off; only the separate show-result action
            // lights the one sector at `position`.
            Assert.All(hls, h => Assert.False(h.activeSelf));
            RunAction(new DoubleDownShowResultHl12 { positionHl = position, spriteHls = hls });
            Assert.Equal(new[] { position.Value }, hls.Select((h, i) => h.activeSelf ? i : -1).Where(i => i >= 0));
        }
        Check(Offline(Play) ? 1 : 0);
        Check(Online(Play, "Tom"));
    }

    [Fact]
    public void GirlTurnsTheWinningColour()
    {
        var girl = new FsmString();
        FsmStateAction Play() => new WSDoubleDownPlay3Q { Choice = "Pig", WinChip = winChip, Round = round, GirlSpriteName = girl, winEvent = Win, loseEvent = Lose, failEvent = Fail, wsType = WSBase.WSType.TDK };
        Assert.Equal(Offline(Play) ? "green" : "red", girl.Value);
        Assert.Equal(Online(Play, "Pig", 201) == 0 ? "green" : "red", girl.Value);
    }

    [Fact]
    public void TdkWheelStopsOnTheWinningSide()
    {
        FsmStateAction Play() => new WSDoubleDownPlayTDK { Choice = "Tom", WinChip = winChip, Round = round, ZRotation = z, winEvent = Win, loseEvent = Lose, failEvent = Fail, wsType = WSBase.WSType.TDK };
        bool win = Offline(Play);
        // On this wheel the bands are reversed from the plain wheel: a Tom win rests in 200–349
        // and side 0 rests in 20–149.
        Assert.InRange(z.Value, win ? 200 : 20, win ? 349 : 149);
        int side = Online(Play, "Tom");
        Assert.InRange(z.Value, side == 0 ? 20 : 200, side == 0 ? 149 : 349);
    }

    [Fact]
    public void GameServerRefusalsFailTheGamble()
    {
        var account = LogIn();
        State.roomId = 7;
        // A win one chip above the balance cannot be staked, so the start fails and raises its
        // message.
        State.spinResult.winChips = (int)account.Chips + 1;
        Assert.Equal("FAIL", First(new WSDoubleDownStart { successEvent = Ev("OK"), failEvent = Fail, wsType = WSBase.WSType.TDK }));
        Assert.Equal("Không có tiền thắng để gấp đôi", Box.Text);

        // An id the server never issued fails the play with analytics code −2 and leaves `winChip`
        // untouched as the empty string.
        State.doubledownId = "x";
        Assert.Equal("FAIL", First(new WSDoubleDownPlay { Choice = "Pig", WinChip = winChip, Round = round, ZRotation = z, winEvent = Win, loseEvent = Lose, failEvent = Fail, wsType = WSBase.WSType.TDK }));
        Assert.Equal("Lượt gấp đôi không tồn tại", Box.Text);
        var e = LastEvent("error");
        Assert.Equal(new object[] { -2, DeltaDNAManager.ErrorAction.DOUBLEDOWN }, new[] { e.values["code"], e.values["action"] });
        Assert.Equal("", winChip.Value);
    }

    [Fact]
    public void ResultHelpersShowTheGamble()
    {
        string Check() => First(new SLKCheckDoubleDownState { newEvent = Ev("NEW"), oldEventWin = Ev("OLD WIN"), oldEventLose = Ev("OLD LOSE") });
        Assert.Equal("NEW", Check());
        // With no round played the check reports NEW. A later round with a zero last win reports a
        // loss, and the same round with 4000 reports a win.
        State.roundDoubleDown = 2;
        Assert.Equal("OLD LOSE", Check());
        State.lastWinChip = 4000;
        Assert.Equal("OLD WIN", Check());

        RunAction(new SLKShowResultDoubleDown { winChip = winChip });
        // Chip amounts are shown with a dot as the thousands separator.
        Assert.Equal("4.000", winChip.Value);

        var win = Widget<UILabel>("Win");
        win.text = "1.000";
        win.gameObject.AddComponent<UILabelIncrement>();
        // The update answers WIN while `lastWinChip` is non-zero and tweens the label from 1.000
        // toward it.
        Assert.Equal("WIN", First(new SLKUpdateWinChips { winEvent = Win, loseEvent = Lose }, win.gameObject));
        var bet = Widget<UILabel>("Bet");
        bet.text = "2.000";
        RunAction(new SLKUpdateBetDoubleDownChip { ObjTween = bet.gameObject.AddComponent<UILabelIncrement>() });
        var prize = Widget<UILabel>("Prize");
        RunAction(new SLKUpdatePrize { ObjTween = prize.gameObject.AddComponent<UILabelIncrement>().gameObject, Prize = SLKUpdatePrize.PrizeType.Prize3 });
        // After 100 frames the tweens settle: win and bet reach the 4.000 last win, and the third
        // prize shows 32.000.
        Player.Run(100);
        Assert.Equal(("4.000", "4.000", "32.000"), (win.text, bet.text, prize.text));
        State.lastWinChip = 0;
        Assert.Equal("LOSE", First(new SLKUpdateWinChips { winEvent = Win, loseEvent = Lose }, win.gameObject));

        string Prize(int count) => First(new SLKCheckPrize { countWin = count, Prize1 = Ev("P1"), Prize2 = Ev("P2"), Prize3 = Ev("P3"), Prize4 = Ev("P4") });
        Assert.Equal("P3", Prize(3));
        // Five wins match none of the four prize events, so the action finishes with the FSM's
        // FINISHED event.
        Assert.Equal(HutongGames.PlayMaker.Fsm.FINISHED, Prize(5));

        var rotation = new FsmVector3();
        RunAction(new SLKGetRotationValueWhenStop { BetValue = "Pig", IsWin = true, _rotation = rotation });
        // A Pig win stops at 10, 20 or 30 degrees and a loss at 60, 70 or 80.
        Assert.Contains(rotation.Value.z, new[] { 10f, 20f, 30f });
        RunAction(new SLKGetRotationValueWhenStop { BetValue = "Pig", IsWin = false, _rotation = rotation });
        Assert.Contains(rotation.Value.z, new[] { 60f, 70f, 80f });
    }

    // A player of their own account in room 7 at bet 50, on the lines chosen (all 20 by default).
    static Account AwsPlayer(int room = 7, int bet = 50, params int[] lines)
    {
        var a = LogIn(NewAccount(100_000).Name);
        State.roomId = room;
        State.roomInfo[room].bet = bet;
        // The bet lines go into an untyped ArrayList because that is the type `State.betLines`
        // holds.
        State.betLines = new System.Collections.ArrayList(lines.Length > 0 ? lines : Enumerable.Range(1, 20).ToArray());
        return a;
    }

    // Row * 5 + column: apples pay line 1, sevens give line 2 a free spin, bonus symbols on line 3 start the peach bonus.
    static readonly string[] Board =
    {
        "seven", "seven", "seven", "crown", "bell",
        "apple", "apple", "apple", "star", "bell",
        "bonus", "bonus", "bonus", "clover", "crown",
    };

    static string Spin(string[] board, GameObject error = null)
    {
        // The server deals this fixed board on the next spin in place of a random one.
        Server.State.AwsNextBoard = board;
        return First(new AWSSpin { successEvent = Ev("SPUN"), errorFsm = error ?? Obj("Error"), timeOut = new FsmFloat() });
    }

    FsmStateAction AwsPlay() => new AWSDoubleDown { Choice = "Pig", WinChip = winChip, Round = round, ZRotation = z, winEvent = Win, loseEvent = Lose, failEvent = Fail };

    [Fact]
    public void AwsSpinDecodesTheBoardLinesAndBonus()
    {
        var player = AwsPlayer();
        long before = player.Chips;
        Assert.Equal("SPUN", Spin(Board));
        Assert.Equal(before - 1000 + 250, player.Chips);
        Assert.Equal((250, 250L, 1), (State.spinResult.winChips, State.lastWinChip, State.roundDoubleDown));
        Assert.Equal(250, Server.State.DoubleDowns[State.spinResult.ddId].Stake);
        Assert.Equal(new[] { "1", "3", "3" }, ((System.Collections.ArrayList)State.spinResult.slots[0]).Cast<string>());
        Assert.Equal(new[] { 9, 8, 7 }, State.spinResult.payLines[0].matched.Cast<int>());
        Assert.Equal(new[] { PRIZE_MAP.GetPrizeIndexTDK(6, 3), PRIZE_MAP.GetPrizeIndexTDK(2, 3), PRIZE_MAP.GetPrizeIndexTDK(7, 3), -1 }, State.spinResult.pays[..4]);
        Assert.Equal(new[] { "250", "Quay miễn phí", "Hái Đào", "" }, State.spinResult.payHilines[..4]);
        Assert.Equal((1, 1), (State.spinResult.freeSpins, State.userInfo.freeSpins));
        // The picks are taken from the last raw spin reply. Each entry of its daovang array is a
        // single-property object whose name gives the kind.
        var picks = JsonDocument.Parse(Server.State.AwsSpins.Last()).RootElement.GetProperty("daovang").EnumerateArray().Select(p => p.EnumerateObject().Single()).ToList();
        // Gold decodes to 4 and key to 1. Any other name decodes to 2 followed by the number after
        // its sixth character.
        Assert.Equal(picks.SelectMany(p => p.Name == "gold" ? new[] { 4 } : p.Name == "key" ? new[] { 1 } : new[] { 2, int.Parse(p.Name[6..]) }), State.spinResult.bonusGameInfo.data.Cast<int>());
        Assert.Equal(picks.Where(p => p.Name != "key").Sum(p => p.Value.GetInt32()), State.spinResult.preditBonusWinChips);
        // The multiplier is the first gold amount divided by the bet of 50, or 0 when no gold was
        // picked.
        Assert.Equal(picks.Where(p => p.Name == "gold").Select(p => p.Value.GetInt32() / 50).FirstOrDefault(), State.spinResult.bonusGameInfo.multiplier);
        Assert.Equal(250, LastEvent("playerSpin").values["winChips"]);
    }

    [Fact]
    public void AwsSpinPlaysForThePlayerInTheirRoomOnTheirLinesAndBet()
    {
        var player = AwsPlayer(8, 500, 1, 3);
        long before = player.Chips;
        Assert.Equal("SPUN", Spin(Board));
        Assert.Equal(before - 2 * 500 + 5 * 500, player.Chips);
        Assert.Equal(new[] { "2.500", "", "Hái Đào" }, State.spinResult.payHilines[..3]);
        Assert.Equal((8, 500), (State.roomId, State.roomInfo[8].bet));
    }

    [Fact]
    public void AwsDoubleDownDoublesOrClearsTheSpinsWin()
    {
        State.enableAWS = true;
        Assert.Equal("AWS", First(new AWSCheckEnable { IsTrue = Ev("AWS"), IsFalse = Ev("WS") }));
        var player = AwsPlayer();
        Spin(Board);
        // The gamble settles on the server account but leaves the client chip total unchanged,
        // while the round goes from the spin's 1 to 2.
        long before = player.Chips, chips = State.userInfo.chips;
        string ev = First(AwsPlay());
        bool win = Server.State.DoubleDowns[State.spinResult.ddId].Side == 0;
        Assert.Equal(win ? "WIN" : "LOSE", ev);
        Assert.Equal(before + (win ? 250 : -250), player.Chips);
        Assert.Equal(chips, State.userInfo.chips);
        Assert.Equal((win ? 500L : 0L, win ? "500" : "0"), (State.lastWinChip, winChip.Value));
        Assert.Equal((1, 2), (round.Value, State.roundDoubleDown));
        Assert.InRange(z.Value, win ? 20 : 200, win ? 149 : 349);
        Assert.Equal(win ? 500L : 0L, LastEvent("playerBetDoubleDown").values["win"]);
        // The AWS action also runs the device-side path in room 0 with the same angle bands.
        win = Offline(AwsPlay);
        Assert.InRange(z.Value, win ? 20 : 200, win ? 149 : 349);
    }

    [Fact]
    public void AwsRefusalsAreHandled()
    {
        AwsPlayer();
        State.spinResult.ddId = "x";
        Assert.Equal("FAIL", First(AwsPlay()));
        Assert.Equal("Lượt gấp đôi không tồn tại", Box.Text);
        var e = LastEvent("error");
        Assert.Equal(new object[] { 0, DeltaDNAManager.ErrorAction.DOUBLEDOWN }, new[] { e.values["code"], e.values["action"] });

        // An account name the server does not know makes the spin refuse. The error FSM passed in
        // becomes the message box callback, and no board is stored.
        State.userInfo.accountName = "nobody";
        var error = Fsm("Error");
        Assert.Equal(HutongGames.PlayMaker.Fsm.FINISHED, Spin(Board, error.gameObject));
        Assert.Null(State.spinResult.slots);
        Assert.Equal(("Người chơi không tồn tại", error.Fsm), (Box.Text, Box.Callback));
    }
}
