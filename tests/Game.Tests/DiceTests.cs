/*
 * Drives the Tài Xỉu table actions against an in-process GameServer whose State holds the rounds,
 * bets and accounts. It asserts on the widgets the actions fill, the static TXActionBase state
 * they share and the events their FSMs receive. Helpers advance rounds by moving the current
 * stage's start time back, seed eight finished rounds as history, and use reflection to give each
 * unset widget field of an action an object of its own. Actions run once through RunAction, again
 * through Again, or stay in a looping state while Player advances frames. TXActionBase fields and
 * Dice.Seconds are static, so several tests reset what they rely on first.
 */
using GameServer;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests;

public class DiceTests : Host
{
    static readonly Color Red = new(1, 0, 0), Green = new(0, 1, 0), Grey = new(.5f, .5f, .5f);

    /// <summary>
    /// Calls DiceNow on every read, so each access sees the server's current round.
    /// </summary>
    static DiceRound Round => Server.State.DiceNow();

    // Ends the server round's current stage now.
    static DiceRound Next()
    {
        var r = Round;
        // Moves StageStart back by the stage's full length, for example 600 s when
        // Seconds[r.Stage] is 600, so the stage counts as over. Round is read again because the
        // next DiceNow may return a different stage or round.
        r.StageStart = DateTime.Now.AddSeconds(-Dice.Seconds[r.Stage]);
        return Round;
    }

    // Plays on to a new round's BET stage, with stages long enough to stay put.
    static DiceRound NewRound()
    {
        // Long stages keep the new round in its first stage for the rest of the test. Dice.Seconds
        // is static and keeps this value for later code.
        Dice.Seconds = new double[] { 600, 600, 600, 600 };
        // Ends stages until the round id changes, which stops at the first stage of the next
        // round.
        for (int id = Round.Id; Round.Id == id;) Next();
        return Round;
    }

    /// <summary>
    /// Returns the named account or creates it. Created accounts get the display name Demo 3, which
    /// matches the demo3 assertions below.
    /// </summary>
    static Account Find(string name) => Server.State.Find(name) ?? Server.State.Create(name, "123456", null, null, "Demo 3", true);

    // Eight paid rounds, oldest first: Tài 12 (3-4-5), where demo bet Tài 3.000 at 5 s (1.000 refunded)
    // and demo2 Xỉu 2.000 at 25 s, then seven Xỉu 5 (1-1-3), the last with demo3's 500 on Xỉu.
    static List<DiceRound> History()
    {
        NewRound();
        // Every seeded round started 90 s ago and finished 70 s after its start.
        var start = DateTime.Now.AddSeconds(-90);
        var rounds = Enumerable.Range(0, 8).Select(i => new DiceRound
        {
            Id = 500 + i, Stage = 3, Start = start, Finish = start.AddSeconds(70),
            Dice1 = i == 0 ? 3 : 1, Dice2 = i == 0 ? 4 : 1, Dice3 = i == 0 ? 5 : 3,
        }).ToList();
        rounds[0].Bets.Add(new DiceBet { Player = Find("demo"), Tai = true, Amount = 3000, Refund = 1000, At = start.AddSeconds(5) });
        // Tai is left false, so this bet and the one below are on Xỉu.
        rounds[0].Bets.Add(new DiceBet { Player = Find("demo2"), Amount = 2000, At = start.AddSeconds(25) });
        rounds[7].Bets.Add(new DiceBet { Player = Find("demo3"), Amount = 500, At = start.AddSeconds(30) });
        // Replaces the server's round list while holding the State lock.
        lock (Server.State)
        {
            Server.State.DiceRounds.Clear();
            Server.State.DiceRounds.AddRange(rounds);
        }
        return rounds;
    }

    // Gives each unset widget field of the action an object of its own (named after the field), as the scene would.
    static T Scene<T>(T action) where T : FsmStateAction
    {
        // Only public fields that are still null are filled, so values set in the object
        // initializer are kept.
        foreach (var f in typeof(T).GetFields().Where(f => f.GetValue(action) == null))
        {
            var t = f.FieldType;
            var go = Obj(f.Name);
            // The increment widgets need a UILabel or UISprite on the object before they are added
            // as components below.
            if (t == typeof(UILabelIncrement)) go.AddComponent<UILabel>();
            if (t == typeof(UISpriteFillIncrement)) go.AddComponent<UISprite>();
            object v = t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform
                : typeof(Component).IsAssignableFrom(t) ? go.AddComponent(t)
                : t == typeof(FsmGameObject) ? new FsmGameObject { Value = Fsm(owner: go).gameObject }
                : t == typeof(Material) ? new Material()
                : t == typeof(Texture2D[]) ? Enumerable.Range(0, 6).Select(_ => new Texture2D()).ToArray() : null;
            // Fields of any other type stay null.
            if (v != null) f.SetValue(action, v);
        }
        return action;
    }

    // The event that a check action fired.
    static string Check(FsmStateAction action, GameObject owner = null) => RunAction(action, owner).ReceivedEvents[0];

    // Runs an action again, as when its state is entered anew.
    static Fsm Again(FsmStateAction action)
    {
        // Resets the Finished property by reflection before running the action again.
        typeof(FsmStateAction).GetProperty("Finished").SetValue(action, false);
        return RunAction(action);
    }

    // Enters a state holding the action (one that never finishes) and runs a frame.
    static void Enter(FsmStateAction action, GameObject owner = null)
    {
        // The state has no transitions, so the action stays active for the frame that runs.
        Fsm("Enter", owner).Fsm.AddState("S", action);
        Player.Run(1);
    }

    /// <summary>
    /// Rows are the list's children in order. Each row holds labels named after fields.
    /// </summary>
    static string Cell(Component list, int row, string field) => list.transform.GetChild(row).Find(field).GetComponent<UILabel>().text;

    static string Text(GameObject go, string child) => go.transform.Find(child).GetComponent<UILabel>().text;

    static UIButton Button()
    {
        var b = Widget<UIButton>("Button");
        // The collider is what the enable and disable actions switch, as the assertions check.
        b.gameObject.AddComponent<BoxCollider>();
        return b;
    }

    [Fact]
    public void OpeningTheTableFollowsTheLogin()
    {
        var main = Scene(new TXMainInit { buttons = new[] { Button() }, labels = new[] { Widget<UILabel>("A"), Widget<UILabel>("B"), Widget<UILabel>("C") }, colorNormalGreen = Green, colorNormalRed = Red, colorDisable = Grey });
        // Starts from stage FIN with no login. Init clears the stage, hides the betting objects,
        // disables the button colliders and greys every label.
        TXActionBase.taiXiuInfo.stage = "FIN";
        RunAction(main);
        Assert.False(main.ObjBetTai.activeSelf || main.ObjBetXiu.activeSelf || main.ObjCharge.activeSelf || main.ObjConfirm.activeSelf);
        Assert.False(main.buttons[0].GetComponent<BoxCollider>().enabled);
        Assert.All(main.labels, l => Assert.Equal(Grey, l.color));
        Assert.Equal(("10001", ""), (State.serviceId, TXActionBase.taiXiuInfo.stage));

        LogIn();
        // After login, a second run shows the betting objects and colors the labels green, red,
        // green by index.
        Again(main);
        Assert.True(main.ObjBetTai.activeSelf && main.ObjBetXiu.activeSelf && main.ObjCharge.activeSelf && main.buttons[0].GetComponent<BoxCollider>().enabled);
        Assert.Equal(new[] { Green, Red, Green }, main.labels.Select(l => l.color));

        var on = Widget<UISprite>("On");
        var off = Widget<UISprite>("Off");
        off.color = Red;
        // The enabled sprite takes colorEnable and each disabled sprite returns to white.
        RunAction(new TXFunction { spriteEnable = on, spriteDisable = new[] { off }, colorEnable = Green });
        Assert.Equal((Green, Color.white), (on.color, off.color));

        // A stored NanTX of 1 loads as true and fires YES.
        PlayerPrefs.SetInt("NanTX", 1);
        Assert.Equal("YES", Check(new TXLoadNanOption { isTrue = Ev("YES"), isFalse = Ev("NO") }));
        Assert.True(TXActionBase.isNan);
    }

    [Fact]
    public void GameInfoFollowsAWholeRound()
    {
        TXActionBase.isNan = false;
        TXActionBase.taiXiuInfo.stage = "";
        // Option "1" is Tài and "0" is Xỉu. This gives Tài 3.000 from demo2 and Xỉu 1.000 from
        // demo, one bettor per side.
        var r = NewRound();
        Server.State.DiceBet(Find("demo2"), "1", "3000");
        Server.State.DiceBet(Find("demo"), "0", "1000");
        var info = Scene(new TXWSGameInfo { successEvent = Ev("NEXT"), failEvent = Ev("FAIL") });
        var table = Fsm("Table").Fsm;
        // The poll state loops into itself on NEXT, so the action repeats while frames run.
        table.AddState("Poll", info).AddTransition("NEXT", "Poll");
        var button = Button();
        TXEnableBet Enable(bool on) => new() { EnableObj = on, Objs = new GameObject[0], EnableButton = on, buttons = new[] { button }, EnableLabel = on, labels = new UILabel[0], EnableLabelHuy = on, lbHuys = new UILabel[0] };
        var bets = Fsm("Bets").Fsm;
        bets.AddState("Idle");
        bets.AddState("On", Enable(true));
        bets.AddState("Off", Enable(false));
        // The Bets FSM follows the TX / Enable and TX / Disable events that the info action sends
        // during the round.
        bets.AddGlobalTransition("TX / Enable", "On").AddGlobalTransition("TX / Disable", "Off");
        // Runs frames until the shared stage string equals the given stage, with 20000 as the
        // limit passed to RunUntil.
        void Until(string stage) => Assert.True(Player.RunUntil(() => TXActionBase.taiXiuInfo.stage == stage, 20000));

        Until("BET");
        Player.Run(2);
        Assert.Equal(("ĐẶT CƯỢC", "#" + r.Id, $"==== BẮT ĐẦU PHIÊN #{r.Id} ===="), (info.lbTitle.text, info.lbSession.text, info.lbLog.text));
        Assert.Equal(("1", "1", "3.000", "1.000"), (info.userBetTai.text, info.userBetXiu.text, info.betTai.text, info.betXiu.text));
        // spriteTAI is Tài's share of the pools: 3.000 out of a 4.000 total gives 0.75.
        Assert.Equal(0.75f, info.spriteTAI.value);
        Assert.Equal(("On", true), (bets.ActiveStateName, button.GetComponent<BoxCollider>().enabled));
        Assert.Contains("TX / Bet Init", table.ReceivedEvents);
        Assert.Contains("TX / Get Dot Result History", table.ReceivedEvents);
        r.StageStart = DateTime.Now;
        // Restarting the stage clock and shrinking every stage to 0.6 s lets the rest of the round
        // play out in real time.
        Dice.Seconds = new[] { 0.6, 0.6, 0.6, 0.6 };

        Until("BAL");
        // Balancing cuts Tài's 3.000 to Xỉu's 1.000, so both totals read 1.000. A refund is
        // requested for the cut.
        Assert.Equal(("CÂN KÈO", 1000, 1000), (info.lbTitle.text, TXActionBase.taixiuResult.totalBetTai, TXActionBase.taixiuResult.totalBetXiu));
        Assert.True(info.transBalTAIL.gameObject.activeSelf && !info.transBalXIUL.gameObject.activeSelf);
        Assert.Equal(("TXBalance", 0.25f), (info.animBal.state, info.spriteTAI.value));
        Assert.Equal(("Off", false), (bets.ActiveStateName, button.GetComponent<BoxCollider>().enabled));
        Assert.Contains("TX / WSRefund", table.ReceivedEvents);

        Until("PAY");
        // The winner depends on the server's dice, so the expected values are derived from the
        // round itself.
        string side = r.TaiWin ? "Tai" : "Xiu";
        Assert.Equal(("KẾT QUẢ", (r.Dice1 + r.Dice2 + r.Dice3).ToString()), (info.lbTitle.text, info.lbResult.text));
        Assert.Equal(r.TaiWin ? "show_point_blue" : "show_point_yelllow", info.spriteBgResult.spriteName);
        // Textures are indexed from zero, so a roll of 1 shows textureDices[0].
        Assert.Same(info.textureDices[r.Dice1 - 1], info.matDice1.mainTexture);
        Assert.Contains("TX / WSResult", table.ReceivedEvents);
        Assert.Contains($"TX / Anim {side} Win", table.ReceivedEvents);
        Assert.Equal(r.TaiWin ? "TAI" : "XIU", Check(new TXCheckTaiXiu { taiEvent = Ev("TAI"), xiuEvent = Ev("XIU") }));

        Until("FIN");
        Assert.Equal(("PHIÊN TIẾP THEO", "DiceFinish"), (info.lbTitle.text, info.animDice.state));
        Assert.Contains($"TX / Anim {side} Win Finish", table.ReceivedEvents);

        Until("BET");
        // After FIN, the session label moves to the next round's id.
        Assert.Equal("#" + (r.Id + 1), info.lbSession.text);

        // A poll answered without a detail keeps the pools shown and polls on.
        int polls = table.ReceivedEvents.Count(e => e == "NEXT");
        // Calls the non-public result handler directly with a decoded reply whose detail is null.
        // One more NEXT must be counted and both pool labels read 0.
        typeof(TXWSGameInfo).GetMethod("ProcessSuccessResult", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, new[] { typeof(System.Collections.IDictionary) })
            .Invoke(info, new[] { Procurios.Public.JSON.JsonDecode($"{{\"taiXiuId\":{r.Id + 1},\"remaining\":50,\"stage\":\"BET\",\"detail\":null}}") });
        Assert.Equal((polls + 1, "0", "0"), (table.ReceivedEvents.Count(e => e == "NEXT"), info.betTai.text, info.betXiu.text));
    }

    [Fact]
    public void MaintenanceShowsThePanelAndTheLobbyNotice()
    {
        // The flag is restored in finally because the server State is shared with the other tests.
        Server.State.DiceMaintenance = true;
        try
        {
            var info = Scene(new TXWSGameInfo { successEvent = Ev("NEXT"), failEvent = Ev("FAIL") });
            info.objMaintain.SetActive(false);
            // In maintenance the poll fires its fail event and shows objMaintain, which was hidden
            // first.
            Assert.Contains("FAIL", RunAction(info).ReceivedEvents);
            Assert.True(info.objMaintain.activeSelf);
            Assert.Equal("NO", Check(new TXCheckMaintain { isTrue = Ev("YES"), isFalse = Ev("NO") }));
            var lobby = Scene(new LobbyTXWSGameInfo());
            RunAction(lobby);
            // The lobby widget shows its maintenance title, an empty time and a zero Tài pool.
            Assert.Equal(("Đang Bảo Trì", "", "0"), (lobby.lbTitle.text, lobby.lbTime.text, lobby.betTai.label.text));
        }
        finally { Server.State.DiceMaintenance = false; }
        // With the flag cleared, TXResetStage sets the shared stage to NONE.
        RunAction(new TXResetStage());
        Assert.Equal("NONE", TXActionBase.taiXiuInfo.stage);
    }

    [Fact]
    public void NanOptionIsKeptAndTheLidOpensOnceDraggedFar()
    {
        // TXEnableNan stores the flag in PlayerPrefs NanTX as 1 or 0 and sets isNan to match.
        RunAction(new TXEnableNan { isEnable = true });
        Assert.Equal((true, 1), (TXActionBase.isNan, PlayerPrefs.GetInt("NanTX")));
        Assert.Equal("YES", Check(new TXCheckNan { isTrue = Ev("YES"), isFalse = Ev("NO") }));
        RunAction(new TXEnableNan { isEnable = false });
        Assert.Equal((false, 0), (TXActionBase.isNan, PlayerPrefs.GetInt("NanTX")));

        var lid = Obj("Lid");
        // The lid is judged by its distance from rootPosition. (30, 40) is 50 away, beyond 40, so
        // it fires OPEN. (3, 4) is 5 away, so it fires MORE.
        TXCheckShowNanResult Lid() => new() { rootPosition = Vector3.zero, distanceShow = 40f, isFinish = Ev("OPEN"), isContinue = Ev("MORE") };
        lid.transform.localPosition = new Vector3(30, 40);
        Assert.Equal("OPEN", Check(Lid(), lid));
        lid.transform.localPosition = new Vector3(3, 4);
        Assert.Equal("MORE", Check(Lid(), lid));
    }

    [Fact]
    public void ABetIsBuiltOnTheSliderAndPlaced()
    {
        var demo = LogIn();
        long chips = demo.Chips;
        NewRound();
        // Clears bet state that an earlier test may have left in the static fields.
        TXActionBase.taixiuBet.isBetting = false;
        TXActionBase.taixiuBet.lastChip = 0;
        var init = Scene(new TXBetInit());
        RunAction(init);
        // Init shows the whole balance as the slider maximum and resets option to -1 and times to
        // 0.
        Assert.Equal((GameState.FormatLong(chips), -1, 0), (init.lbMax.text, TXActionBase.taixiuBet.option, TXActionBase.taixiuBet.times));
        RunAction(new TXBetSelect { betTai = true });
        Assert.Equal(1, TXActionBase.taixiuBet.option);

        UILabel tai = Widget<UILabel>("Tai"), xiu = Widget<UILabel>("Xiu"), sliderText = Widget<UILabel>("SliderText");
        var slider = init.slider;
        // A fixed value of 10.000 sets the slider to its fraction of the balance, 10000 / chips.
        RunAction(new TXBetSelectValue { betValue = 10000, lbTaiValue = tai, lbXiuValue = xiu, slider = slider, lbBetSlider = sliderText });
        Assert.Equal(("10.000", "10.000", 10000f / chips), (tai.text, sliderText.text, slider.value));
        // Deselecting zeroes the labels, lastChip and the slider.
        RunAction(new TXBetDeSelectValue { lbTaiValue = tai, lbXiuValue = xiu, slider = slider, lbBetSlider = sliderText });
        Assert.Equal(("0", 0, 0f), (tai.text, TXActionBase.taixiuBet.lastChip, slider.value));
        slider.value = 0.05f;
        RunAction(new TXBetSliderValue { lbTaiValue = tai, lbXiuValue = xiu, slider = slider, lbBetSlider = sliderText });
        // The stake is chips times the slider value, rounded. With 1.000.000 chips, 0.05 gives
        // 50.000.
        int stake = Mathf.RoundToInt(chips * 0.05f);
        Assert.Equal((stake, GameState.FormatLong(stake)), (TXActionBase.taixiuBet.lastChip, tai.text));
        Assert.Equal("YES", Check(new TXCheckSliderValue { slider = slider, isTrue = Ev("YES"), isFalse = Ev("NO") }));
        Assert.Equal("YES", Check(new TXCheckCanBet { isTrue = Ev("YES"), isFalse = Ev("NO") }));
        Assert.Equal("YES", Check(new TXCheckTimesBet { isTrue = Ev("YES"), isFalse = Ev("NO") }));
        Assert.Equal("NO", Check(new TXCheckHaveBet { isTrue = Ev("YES"), isFalse = Ev("NO") }));

        var bet = Scene(new TXWSBet { successEvent = Ev("BET") });
        // A successful bet sends a request, debits both the server account and the client copy,
        // sets times to 1 and chip to the stake, and clears lastChip and isBetting.
        Assert.Contains("BET", RunAction(bet).ReceivedEvents);
        Assert.StartsWith("https://", WWW.requested.Last());
        Assert.Equal((chips - stake, chips - stake), (demo.Chips, State.userInfo.chips));
        Assert.Equal((1, stake, 0, false), (TXActionBase.taixiuBet.times, TXActionBase.taixiuBet.chip, TXActionBase.taixiuBet.lastChip, TXActionBase.taixiuBet.isBetting));
        Assert.Equal("Bạn vừa đặt cược " + GameState.FormatLong(stake) + " Sao", bet.lbLog.text);
        Assert.Equal(bet.lbLog.text, TXActionBase.taixiuLog.logs[^1]);
        Assert.Equal(GameState.FormatLong(chips - stake), bet.lbSliderMax.text);
        var e = DeltaDNAManager.events[^1];
        // A txPlayerBet analytics event records the stake, the side and the account name.
        Assert.Equal(("txPlayerBet", stake, "TAI", "demo"), (e.name, e.values["bet"], e.values["option"], e.values["accountName"]));
        Assert.Equal(stake, Round.Of(demo).Single().Amount);

        RunAction(new TXBetResetSlider { slider = slider, lbBetSlider = sliderText });
        Assert.Equal((0f, "0"), (slider.value, sliderText.text));
        // TXCheckHaveBet now answers YES because chip holds the placed stake.
        Assert.Equal("YES", Check(new TXCheckHaveBet { isTrue = Ev("YES"), isFalse = Ev("NO") }));
    }

    [Fact]
    public void BetChecksAndRefusalsStopIt()
    {
        LogIn();
        NewRound();
        var slider = Widget<UISlider>("Slider");
        TXActionBase.taixiuBet.isBetting = true;
        TXActionBase.taixiuBet.times = 3;
        // With a bet already in flight, three bets made and the slider at its default, each check
        // answers NO.
        Assert.Equal("NO", Check(new TXCheckSliderValue { slider = slider, isTrue = Ev("YES"), isFalse = Ev("NO") }));
        Assert.Equal("NO", Check(new TXCheckCanBet { isTrue = Ev("YES"), isFalse = Ev("NO") }));
        Assert.Equal("NO", Check(new TXCheckTimesBet { isTrue = Ev("YES"), isFalse = Ev("NO") }));

        TXActionBase.taixiuBet.option = 1;
        TXActionBase.taixiuBet.lastChip = 2_000_000_000;
        var bet = Scene(new TXWSBet { successEvent = Ev("BET") });
        Assert.DoesNotContain("BET", RunAction(bet).ReceivedEvents);
        Assert.Equal(("Bạn không đủ Sao để đặt cược", false, true), (bet.lbLog.text, TXActionBase.taixiuBet.isBetting, State.isLoggedIn));
        var e = DeltaDNAManager.events[^1];
        Assert.Equal(("txError", -7, DeltaDNAManager.TXErrorAction.BET), (e.name, e.values["code"], e.values["action"]));

        // An expired token makes the bet show the message box, log the user out and clear the
        // autoLogin preference.
        State.userInfo.token = "expired";
        PlayerPrefs.SetInt("settings/autoLogin", 1);
        Assert.Contains("MESSAGEBOX / Show", RunAction(Scene(new TXWSBet())).ReceivedEvents);
        Assert.Equal((false, 0), (State.isLoggedIn, PlayerPrefs.GetInt("settings/autoLogin")));
    }

    [Fact]
    public void ReenteringTheRoundRestoresMyBet()
    {
        var demo = LogIn();
        NewRound();
        Server.State.DiceBet(demo, "0", "2000");
        // Two Xỉu bets of 2.000 and 3.000 in one round come back as option 0, chip 5.000 and times
        // 2. Both side buttons are hidden.
        Server.State.DiceBet(demo, "0", "3000");
        TXActionBase.taiXiuInfo.stage = "BET";
        var check = Scene(new TXWSCheckBet { successEvent = Ev("OK") });
        var events = RunAction(check).ReceivedEvents;
        Assert.Contains("OK", events);
        Assert.Contains("TX / Enable Bet Value", events);
        Assert.False(check.ObjButtonTai.activeSelf || check.ObjButtonXiu.activeSelf);
        Assert.Equal((0, 5000, 2, "5.000"), (TXActionBase.taixiuBet.option, TXActionBase.taixiuBet.chip, TXActionBase.taixiuBet.times, check.lbPlayerBetXiu.text));
    }

    [Fact]
    public void BalanceRefundsTheExcessAndPayPaysTheWinners()
    {
        var demo = LogIn();
        var demo2 = Find("demo2");
        long chips = demo.Chips, chips2 = demo2.Chips;
        NewRound();
        Server.State.DiceBet(demo, "1", "3000");
        Server.State.DiceBet(demo2, "0", "1000");
        TXActionBase.taixiuBet.option = 1;
        TXActionBase.taixiuBet.chip = 3000;
        // Ending BET balances the pools. demo's 3.000 on Tài against 1.000 on Xỉu gets 2.000 back,
        // leaving chip 1.000 and a net debit of 1.000.
        Next();
        var refund = Scene(new TXWSRefund { successEvent = Ev("OK") });
        Assert.Contains("OK", RunAction(refund).ReceivedEvents);
        Assert.Equal(("Hoàn trả 2.000 Sao", 1000, "1.000"), (refund.lbLog.text, TXActionBase.taixiuBet.chip, refund.lbPlayerBetTai.text));
        Assert.Equal((chips - 1000, chips - 1000), (demo.Chips, State.userInfo.chips));

        // Ending the balance stage gives the result. The matched 1.000 moves between the two
        // accounts toward the winning side.
        var r = Next();
        var result = Scene(new TXWSGameResult { successEvent = Ev("OK") });
        Assert.Contains("OK", RunAction(result).ReceivedEvents);
        int win = r.TaiWin ? 1000 : -1000;
        Assert.Equal((win, chips + win, chips2 - win), (TXActionBase.taixiuResult.winChip, demo.Chips, demo2.Chips));
        Assert.Equal(demo.Chips, State.userInfo.chips);
        var e = DeltaDNAManager.events[^1];
        Assert.Equal(("txPlayerReceiveResult", win, "TAI"), (e.name, e.values["winChip"], e.values["selection"]));

        var set = Scene(new TXSetGameResult());
        RunAction(set);
        Assert.Equal(win > 0 ? "Bạn vừa thắng 1.000 Sao" : "Bạn vừa thua 1.000 Sao", set.lbLog.text);
        var balance = Widget<UILabel>("Balance").gameObject.AddComponent<UILabelIncrement>();
        RunAction(new TXUpdateUserBalance { balanceLabel = balance.gameObject });
        // After 100 frames the animated balance label reads the account's new balance.
        Player.Run(100);
        Assert.Equal(GameState.FormatLong(demo.Chips), balance.label.text);

        State.userInfo.token = "expired";
        // An expired token reports a txError with code -1 under the RESULT action.
        RunAction(Scene(new TXWSGameResult()));
        e = DeltaDNAManager.events[^1];
        Assert.Equal(("txError", -1, DeltaDNAManager.TXErrorAction.RESULT), (e.name, e.values["code"], e.values["action"]));
    }

    [Fact]
    public void TheLogListsTheNewest50LinesFirst()
    {
        TXActionBase.taixiuLog = new TaiXiuLog();
        for (int i = 1; i <= 52; i++) TXActionBase.taixiuLog.AddLog("Dòng " + i);
        var list = Widget<InfiniteListLog>("Log");
        Enter(new TXGetLog { infiniteList = list });
        Assert.Equal((50, "Dòng 52", "Dòng 3"), (list.transform.childCount, Cell(list, 0, "Text"), Cell(list, 49, "Text")));
    }

    [Fact]
    public void TheDotStripShowsRecentResultsAndPicksASession()
    {
        History();
        // Each dot sits inside its own button object. There are more dots than the eight seeded
        // rounds, so the ninth stays untouched.
        var dots = Enumerable.Range(0, Dice.BriefCount).Select(i => Widget<UISprite>("Dot", Obj("Button " + i))).ToArray();
        RunAction(new TXWSGameHistory { spriteDots = dots, taiSpriteName = "tai", xiuSpriteName = "xiu", taiGlowSpriteName = "taiGlow", xiuGlowSpriteName = "xiuGlow" });
        Assert.Equal(new[] { "#507", "#506", "#500", "Dot" }, new[] { 0, 1, 7, 8 }.Select(i => dots[i].name));
        // The newest round takes the first dot with the glow sprite and older rounds use the plain
        // sprite of their side.
        Assert.Equal(new[] { "xiuGlow", "xiu", "tai", null }, new[] { 0, 1, 7, 8 }.Select(i => dots[i].spriteName));
        // Running the action on the eighth dot's button selects round 500.
        Enter(new TXDotSetSessionId(), dots[7].transform.parent.gameObject);
        Assert.Equal(500, TXActionBase.taixiuResultHistory.sessionId);
    }

    [Fact]
    public void ResultBoardsLayOutTheRoundsAndACellShowsItsDetail()
    {
        LogIn();
        History();
        GameObject Table(bool user)
        {
            var t = Obj("Table");
            // Makes 60 cells named 1 to 60, each with a label. Cells of the user table also get a
            // bgUser marker.
            for (int i = 1; i <= 60; i++)
            {
                var cell = Widget<UISprite>(i.ToString(), t).gameObject;
                Widget<UILabel>("Label", cell);
                if (user) Obj("Sprite - bgUser", cell);
            }
            return t;
        }
        GameObject t1 = Table(false), t2 = Table(true);
        Assert.Contains("OK", RunAction(new TXWSResultHistory { Table1 = t1, Table2 = t2, spriteTaiName = "tai", spriteXiuName = "xiu", successEvent = Ev("OK") }).ReceivedEvents);
        string Shown(GameObject t) => string.Join(" ", t.transform.Cast<Transform>().Where(c => c.gameObject.activeSelf)
            .Select(c => c.name + ":" + c.GetComponentInChildren<UILabel>().text + c.GetComponent<UISprite>().spriteName));
        // Table2 fills cells in order, one per round, oldest first. Only round 500, where demo
        // bet, shows the user marker.
        Assert.Equal("1:12tai 2:5xiu 3:5xiu 4:5xiu 5:5xiu 6:5xiu 7:5xiu 8:5xiu", Shown(t2));
        Assert.Equal("43:12tai 49:5xiu 50:5xiu 51:5xiu 52:5xiu 53:5xiu 54:5xiu 60:5xiu", Shown(t1));
        Assert.True(t2.transform.Find("1/Sprite - bgUser").gameObject.activeSelf);
        Assert.False(t2.transform.Find("2/Sprite - bgUser").gameObject.activeSelf);

        GameObject Popup(params string[] labels)
        {
            var p = Obj("Popup");
            foreach (var l in labels) Widget<UILabel>("Label - " + l, p);
            return p;
        }
        GameObject big = Popup("Id", "Result", "Bet", "Refund", "Win"), small = Popup("Id", "Result");
        TXDetailResultHistory Detail(int index) => new() { index = index, position = new Vector3(10, 20), detailBig = big, detailSmall = small, colorTai = Red, colorXiu = Green };
        // Index 1 is round 500 with demo's bet, so the big popup shows 3.000 bet, 1.000 refunded
        // and 2.000 won. Tài results use colorTai.
        Enter(Detail(1));
        Assert.True(big.activeSelf && !small.activeSelf);
        Assert.Equal(new[] { "#500", "TÀI 12 (3-4-5)", "Đặt Tài 3.000", "Trả lại 1.000", "Thắng 2.000" }, big.transform.Cast<Transform>().Select(c => c.GetComponent<UILabel>().text));
        Assert.Equal((Red, new Vector3(10, 20)), (big.transform.Find("Label - Result").GetComponent<UILabel>().color, big.transform.position));
        // Index 2 is round 501, where demo has no bet, so only the small popup is shown.
        Enter(Detail(2));
        Assert.True(small.activeSelf && !big.activeSelf);
        Assert.Equal(("#501", "XỈU 5 (1-1-3)"), (Text(small, "Label - Id"), Text(small, "Label - Result")));
    }

    [Fact]
    public void TheChartDrawsTheSessionsPoolsAndMyBet()
    {
        LogIn();
        var round = History()[0];
        var id = Widget<UILabel>("Id");
        id.text = "#500";
        // The session id is read from the label text after the hash sign.
        Enter(new TXSetSessionId { lbSessionId = id });
        Assert.Equal(500, TXActionBase.taixiuResultHistory.sessionId);

        GameObject Prefab(string name)
        {
            var p = Widget<UISprite>(name).gameObject;
            var offset = Obj("offset", p);
            foreach (var l in new[] { "Name", "Bet", "Time" }) Widget<UILabel>("Label - " + l, offset);
            return p;
        }
        TXWSChartGameHistory Chart() => Scene(new TXWSChartGameHistory { taiLinePrefab = Prefab("TaiLine"), xiuLinePrefab = Prefab("XiuLine"), taiPointPrefab = Prefab("TaiPoint"), xiuPointPrefab = Prefab("XiuPoint"), successEvent = Ev("OK"), taiColor = Red, xiuColor = Green });
        var chart = Chart();
        Assert.Contains("OK", RunAction(chart).ReceivedEvents);
        Assert.Equal(("12 (3-4-5)", Red), (chart.lbResult.text, chart.lbResult.color));
        // Total bet is 3.000 plus 2.000. Total refund is demo's 1.000.
        Assert.Equal(("Tổng đặt: 5.000", "Tổng hoàn: 1.000", "3.000", "2.000"), (chart.lbTotalBet.text, chart.lbTotalRefund.text, chart.lbTotalBetTai.text, chart.lbTotalBetXiu.text));
        Assert.Equal($"Phiên #500 - {round.Start.ToShortDateString()} ({round.Start.ToShortTimeString()} đến {round.Finish.ToShortTimeString()})", chart.lbSession.text);
        var point = chart.objParent.Find("TaiPoint(Clone)");
        Assert.Equal(13, chart.objParent.childCount);
        Assert.Equal(("Đặt 3.000", "Demo"), (Text(point.gameObject, "offset/Label - Bet"), Text(point.gameObject, "offset/Label - Name")));
        Assert.Equal(67f, point.localPosition.x, 2);

        // A bet at the very end of betting counts 60 s (whole seconds) from the start: its point sits at the side's total.
        foreach (var tai in new[] { false, true })
        {
            // Rounds 501 and 502 have no bets, so this added bet is the only one on its side and
            // its amount is the side's total.
            var r = Server.State.DiceRounds[tai ? 2 : 1];
            r.Bets.Add(new DiceBet { Player = Find("demo"), Tai = tai, Amount = 1000, At = r.Start.AddSeconds(60) });
            TXActionBase.taixiuResultHistory.sessionId = r.Id;
            Assert.Contains("OK", RunAction(chart = Chart()).ReceivedEvents);
            var p = chart.objParent.Find(tai ? "TaiPoint(Clone)" : "XiuPoint(Clone)").localPosition;
            Assert.Equal(804f, p.x, 2);
            Assert.Equal(200f, p.y, 2);
        }

        // Session 1 matches no round, so the chart fires no success event.
        TXActionBase.taixiuResultHistory.sessionId = 1;
        Assert.DoesNotContain("OK", RunAction(Scene(new TXWSChartGameHistory { successEvent = Ev("OK") })).ReceivedEvents);
    }

    [Fact]
    public void SessionDetailListsEveryBetOfTheSession()
    {
        var round = History()[0];
        TXActionBase.taixiuResultHistory.sessionId = 500;
        var result = Widget<UILabel>("Result");
        var detail = Widget<UILabel>("Detail");
        (result.text, detail.text) = ("12 (3-4-5)", "Phiên #500");
        // Sets the time and the labels that the session detail copies into its own result and
        // title labels.
        Enter(new TXSetTimeGetSessionDetail { Time = 2, lbResult = result, lbDetail = detail });
        var show = Scene(new TXWSSessionDetail { successEvent = Ev("OK"), taiColor = Red, xiuColor = Green });
        Assert.Contains("OK", RunAction(show).ReceivedEvents);
        var list = show.infiniteList;
        // Both bets of round 500 are listed in the order they were seeded.
        Assert.Equal(2, list.transform.childCount);
        Assert.Equal(new[] { round.Bets[0].At.ToString(), "Demo", "3.000", "TÀI", "1.000" }, new[] { "Time", "Name", "StarBet", "Bet", "Refund" }.Select(f => Cell(list, 0, f)));
        Assert.Equal(("Demo 2", "XỈU"), (Cell(list, 1, "Name"), Cell(list, 1, "Bet")));
        Assert.Equal(("12 (3-4-5)", Red, "Phiên #500"), (show.lbResult.text, show.lbResult.color, show.lbSessionDetail.text));
        Assert.Equal(("Tổng tài 3.000", "Tổng xỉu 2.000"), (show.lbTotalTai.text, show.lbTotalXiu.text));
    }

    [Fact]
    public void PlayHistoryListsMyRounds()
    {
        LogIn();
        var round = History()[0];
        var play = Scene(new TXWSPlayHistory { successEvent = Ev("OK") });
        Assert.Contains("OK", RunAction(play).ReceivedEvents);
        // Only round 500 holds a bet by demo, so the list has one row. It shows a 2.000 win on
        // 3.000 bet with 1.000 refunded.
        Assert.Equal(1, play.infiniteList.transform.childCount);
        Assert.Equal(new[] { "#500", round.Start.ToString(), "TÀI", "3.000", "1.000", "12 (3-4-5)", "2.000", "12" },
            new[] { "Id", "Time", "Bet", "StarBet", "Refund", "Result", "Win", "TotalDice" }.Select(f => Cell(play.infiniteList, 0, f)));
    }

    [Fact]
    public void LeaderboardPairsTodaysBiggestBettors()
    {
        History();
        var board = Scene(new TXWSLeaderboard { successEvent = Ev("OK") });
        Assert.Contains("OK", RunAction(board).ReceivedEvents);
        var fields = new[] { "Id", "Name", "Bet", "Id2", "Name2", "Bet2" };
        // Bettors are ranked by their total for the day and shown two per row: ranks 1 and 2 in
        // row 0, and rank 3 alone in row 1 with empty second fields.
        Assert.Equal(new[] { "1", "Demo", "3.000", "2", "Demo 2", "2.000" }, fields.Select(f => Cell(board.infiniteList, 0, f)));
        Assert.Equal(new[] { "3", "Demo 3", "500", "", "", "" }, fields.Select(f => Cell(board.infiniteList, 1, f)));

        // A day's total above the 32-bit range.
        Server.State.DiceRounds[1].Bets.Add(new DiceBet { Player = Find("demo2"), Amount = 3_000_000_000, At = DateTime.Now });
        Assert.Contains("OK", RunAction(board = Scene(new TXWSLeaderboard { successEvent = Ev("OK") })).ReceivedEvents);
        Assert.Equal(("Demo 2", "3.000.002.000"), (Cell(board.infiniteList, 0, "Name"), Cell(board.infiniteList, 0, "Bet")));
    }

    [Fact]
    public void LobbyWidgetShowsTheRoundsStageAndPools()
    {
        NewRound();
        // Places a 5.000 bet on Tài during BET, so the Tài pool reads 5.000 and Xỉu 0.
        Server.State.DiceBet(Find("demo"), "1", "5000");
        TXActionBase.taiXiuInfo.stage = "";
        var lobby = Scene(new LobbyTXWSGameInfo { successEvent = Ev("OK") });
        Assert.Contains("OK", RunAction(lobby).ReceivedEvents);
        Assert.Equal(("ĐẶT CƯỢC", "TX_GLOW_GREEN", "5.000", "0"), (lobby.lbTitle.text, lobby.spriteBgResult.spriteName, lobby.betTai.label.text, lobby.betXiu.label.text));
        Next();
        // Two stage ends move past BET and the balance stage into PAY. The time reads 600 because
        // the new stage has just begun its full 600 s.
        Next();
        Again(lobby);
        Assert.Equal(("KẾT QUẢ", "TX_GLOW_RED", "600", "PAY"), (lobby.lbTitle.text, lobby.spriteBgResult.spriteName, lobby.lbTime.text, TXActionBase.taiXiuInfo.stage));
    }
}
