/*
 * Drives each bonus mini-game's PlayMaker actions end to end against the shared State, a stub
 * Server and Player. Each test first stages a round with Round: the room, its bet, and a
 * BonusGameInfo holding the multiplier and the data list that picks consume in order. It then
 * builds scene objects and FSMs whose states wrap the game's actions, with their events wired back
 * into the same machine. Clicks are sent as FSM events. Assertions read labels, button or collider
 * flags, received events, chipsBonus, the "free/chips" pref and server chips. The payout tests
 * cover the AWS and game-server paths through the AutoPay, AwsPay and WsPay helpers, including
 * refused payouts.
 */
using System.Collections;
using GameServer;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests;

public class BonusTests : Host
{
    /// <summary>
    /// Transition taken when a state's actions complete without sending a named event. Check states
    /// use it for a refused pick, which sends the machine back to Idle.
    /// </summary>
    const string FINISHED = "FINISHED";

    // The round a spin leaves: key 1 (multiplier +1), gold 4, luck 2 then 15, and ten digs in all.
    static readonly int[] Digs = { 4, 1, 2, 15, 4, 4, 4, 4, 4, 4, 4, 4 };

    /// <summary>
    /// Stages a round in the global State. Each call replaces bonusGameInfo, so calling it mid-test
    /// starts a new round. The data goes into the ArrayList in argument order, and that is the
    /// order picks read it: hole 0 gets gold, hole 1 the key.
    /// </summary>
    static void Round(int roomId, int bet, int multiplier, params int[] data)
    {
        State.roomId = roomId;
        State.roomInfo[roomId].bet = bet;
        State.spinResult.bonusGameInfo = new BonusGameInfo("", multiplier, new ArrayList(data));
    }

    /// <summary>
    /// Addresses an event to one given FSM component. The boss's Show action uses it to send SUB HP
    /// to the hearts machine instead of its own.
    /// </summary>
    static FsmEventTarget To(PlayMakerFSM fsm) => new FsmEventTarget { target = FsmEventTarget.EventTarget.FSMComponent, fsmComponent = fsm };

    /// <summary>
    /// Builds a pickable hole: a button, hidden key, luck and gold icons under "icon", and a value
    /// label with UILabelIncrement. An accepted pick runs Idle, Check, Dig, then Show, and a
    /// refused one returns to Idle. Show re-enters itself on its effect events and ends in End on
    /// RESULT. Otherwise it sits in Wait until "GOLD DIGGING / Update Luck" resumes it, so tests
    /// treat Wait and End as settled.
    /// </summary>
    static PlayMakerFSM Hole(int i, GameObject anim, GameObject board)
    {
        var hole = Obj("Hole " + i);
        hole.AddComponent<UIButton>();
        var icon = Obj("icon", hole);
        foreach (var n in new[] { "key", "luck", "gold" }) Obj(n, icon).SetActive(false);
        var fsm = Fsm(owner: hole);
        fsm.Fsm.AddState("Idle").AddTransition("CLICK", "Check");
        fsm.Fsm.AddState("Check", new GolddiggingCheckHole { digEvent = Ev("DIG") }).AddTransition("DIG", "Dig").AddTransition(FINISHED, "Idle");
        // A 0.01 s frame time and no trailing time keep the dig animation short, so each hole
        // settles within the RunUntil limits below.
        fsm.Fsm.AddState("Dig", new GolddiggingPlayDigAnimation { animationSprite = anim, secondsPerFrame = 0.01f, trailingTime = 0f }).AddTransition(FINISHED, "Show");
        fsm.Fsm.AddState("Show", new GolddiggingShowHole
        {
            valueText = Widget<UILabel>("value", hole).gameObject.AddComponent<UILabelIncrement>(), luckyBoard = board, webserviceEvent = Ev("WS"),
            digEffectEvent = Ev("EFFECT"), valueEffectEvent = Ev("VALUE"), resultEvent = Ev("RESULT"), updateMoneyEvent = Ev("MONEY"),
        }).AddTransition("WS", "Show").AddTransition("EFFECT", "Show").AddTransition("VALUE", "Show").AddTransition("RESULT", "End").AddTransition(FINISHED, "Wait");
        fsm.Fsm.AddState("Wait").AddTransition("GOLD DIGGING / Update Luck", "Show");
        fsm.Fsm.AddState("End");
        return fsm;
    }

    /// <summary>
    /// Plays the whole Digs round. It initialises the screen and lucky board, digs holes 0 to 10
    /// with a luck pick in between, then checks the payout, result label, value update and close in
    /// that order.
    /// </summary>
    [Fact]
    public void GoldDiggingRoundPaysEveryHoleAndTakesNoExtraDig()
    {
        Round(1, 100, 1, Digs);
        var times = Widget<UILabel>("Times");
        var mult = Widget<UILabel>("Multiplier");
        // InitScreen shows the staged round's remaining digs and multiplier: ten and X1 for Digs.
        RunAction(new GolddiggingInitScreen { times = times.gameObject, multiplier = mult.gameObject });
        Assert.Equal(("10", "X1"), (times.text, mult.text));

        // The five lucky-board slots start with disabled buttons. GolddiggingInitLuckyboard must
        // enable every one and hide each value label, as checked next.
        var board = Obj("Board");
        var slots = Enumerable.Range(0, 5).Select(i => Obj("Slot " + i, board)).ToArray();
        foreach (var s in slots)
        {
            s.AddComponent<UIButton>().isEnabled = false;
            Obj("Sprite (coin-bg)", s);
            Widget<UISprite>("Sprite (gold)", s);
            Widget<UILabel>("value", s);
        }
        RunAction(new GolddiggingInitLuckyboard(), board);
        Assert.All(slots, s => Assert.True(s.GetComponent<UIButton>().isEnabled && !s.transform.Find("value").gameObject.activeSelf));
        // Hidden here so the check at i == 2 proves that the luck dig itself opens the board.
        board.SetActive(false);

        var anim = Widget<UISprite>("Anim");
        var holes = Enumerable.Range(0, 12).Select(i => Hole(i, anim.gameObject, board)).ToArray();
        Player.Run(1);
        // Digs holes 0 to 10 one at a time, waiting for each to settle before the next click.
        for (int i = 0; i < 11; i++)
        {
            holes[i].Fsm.Event("CLICK");
            Player.RunUntil(() => holes[i].Fsm.ActiveStateName is "Wait" or "End", 200);
            // Hole 2 holds the luck entry, so the board is opened and resolved before the loop
            // moves on.
            if (i != 2) continue;
            Assert.True(board.activeSelf);
            // A click while the board is open is refused: hole 3 stays Idle with its button
            // enabled, and is dug normally on the next pass.
            holes[3].Fsm.Event("CLICK");
            Assert.True(holes[3].Fsm.ActiveStateName == "Idle" && holes[3].GetComponent<UIButton>().isEnabled);
            // Slot 1 is picked and the other four are missed before GolddiggingUpdateLuck runs on
            // the board.
            RunAction(new GolddiggingPickLuck(), slots[1]);
            foreach (var s in slots.Where(s => s != slots[1])) RunAction(new GolddiggingMissLuck(), s);
            RunAction(new GolddiggingUpdateLuck(), board);
        }
        // The picked slot shows luck 15 × bet 100 = 1500, grouped with a dot. The missed values
        // are compared sorted, so which slot holds which does not matter.
        Assert.Equal("1.500", slots[1].transform.Find("value").GetComponent<UILabel>().text);
        Assert.Equal(new[] { "1.000", "1.000", "1.500", "2.000" }, slots.Where(s => s != slots[1]).Select(s => s.transform.Find("value").GetComponent<UILabel>().text).Order());
        // Each of the first three holes shows the icon of its entry: gold for 4, key for 1, luck
        // for 2.
        Assert.True(new[] { "icon/gold", "icon/key", "icon/luck" }.Select((n, i) => holes[i].transform.Find(n).gameObject.activeSelf).All(a => a));
        // Every dug hole's button is left disabled, so it cannot be dug twice.
        Assert.All(holes.Take(11), h => Assert.False(h.GetComponent<UIButton>().isEnabled));
        // The shared animation sprite is left on dig-23 and hidden after the last dig.
        Assert.Equal(("dig-23", false), (anim.spriteName, anim.gameObject.activeSelf));
        // Hole 10 takes the round's last entry, so its Show ends in End rather than Wait.
        Assert.Equal("End", holes[10].Fsm.ActiveStateName);
        Assert.Equal(("0", "X2"), (times.text, mult.text));
        Assert.Equal(9800, State.userInfo.chipsBonus); // 400, then 1500 and 8 × 400 at X2
        // The pref holds the same total as chipsBonus: 400 + 2 × (1500 + 3200) = 9800.
        Assert.Equal(9800, PlayerPrefs.GetInt("free/chips"));

        // With the digs used up, a twelfth hole is refused and stays Idle.
        holes[11].Fsm.Event("CLICK");
        Assert.Equal("Idle", holes[11].Fsm.ActiveStateName);

        var result = Widget<UILabel>("Result");
        // UpdateResult writes chipsBonus with dot thousands grouping.
        RunAction(new GolddiggingUpdateResult { resultText = result.gameObject });
        Assert.Equal("9.800", result.text);
        // Chips are set to a known 1000 so the single addition by UpdateValue can be measured.
        State.userInfo.chips = 1000;
        var last = holes[10].transform.Find("value").GetComponent<UILabelIncrement>();
        RunAction(new GolddiggingUpdateValue { valueText = last, updateMoneyEvent = Ev("MONEY") });
        Assert.Equal(1000 + 800 * 2, State.userInfo.chips); // the label's 800 at X2, added once
        // Set true first so that CloseScreen's reset is observable.
        GolddiggingActionBase.isRunning = true;
        // Closing sends CONTINUE, clears the running flag and drops bonusGameInfo, which ends the
        // round.
        var screen = RunAction(new GolddiggingCloseScreen { continueEvent = Ev("CONTINUE") });
        Assert.Contains("CONTINUE", screen.ReceivedEvents);
        Assert.False(GolddiggingActionBase.isRunning);
        Assert.Null(State.spinResult.bonusGameInfo);
    }

    /// <summary>
    /// Builds a peach with a collider instead of a button. Check goes straight to Show with no
    /// animation state, and Show returns to Idle on BACK instead of waiting. Each click therefore
    /// finishes within the Event call, which lets the peach test click without running Player.
    /// </summary>
    static PlayMakerFSM Peach(int i)
    {
        var peach = Obj("Peach " + i);
        peach.AddComponent<BoxCollider>();
        var fsm = Fsm(owner: peach);
        fsm.Fsm.AddState("Idle").AddTransition("CLICK", "Check");
        fsm.Fsm.AddState("Check", new HaiDaoCheck { digEvent = Ev("DIG") }).AddTransition("DIG", "Show").AddTransition(FINISHED, "Idle");
        fsm.Fsm.AddState("Show", new HaiDaoShow
        {
            valueText = Widget<UILabel>("value", peach).gameObject.AddComponent<UILabelIncrement>(), webserviceEvent = Ev("WS"), digEffectEvent = Ev("EFFECT"),
            valueEffectEvent = Ev("VALUE"), resultEvent = Ev("RESULT"), backToInitEvent = Ev("BACK"), updateMoneyEvent = Ev("MONEY"),
        }).AddTransition("WS", "Show").AddTransition("EFFECT", "Show").AddTransition("VALUE", "Show").AddTransition("RESULT", "End").AddTransition("BACK", "Idle");
        fsm.Fsm.AddState("End");
        return fsm;
    }

    [Fact]
    public void PeachPickingRoundPaysEveryPickAndTakesNoExtraPick()
    {
        Round(1, 100, 1, Digs);
        var times = Widget<UILabel>("Times");
        var mult = Widget<UILabel>("Multiplier");
        var text = Widget<UILabel>("Text");
        RunAction(new HaiDaoInitScreen { times = times.gameObject, multiplier = mult.gameObject });
        // InitTextValue hides the text label, sets its y to -198 and applies the given tint and
        // effect colours.
        RunAction(new HaiDaoInitTextValue { textValue = text.gameObject, colorTint = Color.white, colorEffect = Color.black });
        Assert.Equal(("10", "X1"), (times.text, mult.text));
        Assert.Equal((false, -198f, Color.white, Color.black), (text.gameObject.activeSelf, text.transform.localPosition.y, text.color, text.effectColor));

        var peaches = Enumerable.Range(0, 12).Select(Peach).ToArray();
        Player.Run(1);
        foreach (var p in peaches.Take(11)) p.Fsm.Event("CLICK");

        // Peach 1 took the key and shows "+1".
        Assert.Equal("+1", peaches[1].transform.Find("value").GetComponent<UILabel>().text);
        // Each picked peach's collider is disabled.
        Assert.All(peaches.Take(11), p => Assert.False(p.GetComponent<BoxCollider>().enabled));
        // Peach 9 went back to Idle through BACK, while peach 10 took the last entry and ended in
        // End through RESULT.
        Assert.Equal(new[] { "Idle", "End" }, new[] { peaches[9], peaches[10] }.Select(p => p.Fsm.ActiveStateName));
        Assert.Equal(("0", "X2"), (times.text, mult.text));
        Assert.Equal(9800, State.userInfo.chipsBonus); // 400, then 1500 and 8 × 400 at X2
        Assert.Equal(9800, PlayerPrefs.GetInt("free/chips"));

        peaches[11].Fsm.Event("CLICK");
        // The twelfth peach is refused and stays pickable.
        Assert.True(peaches[11].Fsm.ActiveStateName == "Idle" && peaches[11].GetComponent<BoxCollider>().enabled);
    }

    // A hole, or the peach that ended a round, picked again (the scene makes it pickable) in the next round, which opens with a key.
    [Fact]
    public void APickInTheNextRoundStartsAfresh()
    {
        // One hole and ten peaches are built once and reused across rounds.
        GameObject times = Widget<UILabel>("Times").gameObject, mult = Widget<UILabel>("Multiplier").gameObject;
        var hole = Hole(0, Widget<UISprite>("Anim").gameObject, Obj("Board")).Fsm;
        var peaches = Enumerable.Range(0, 10).Select(Peach).ToArray();
        Player.Run(1);
        // First round: a single gold entry, paying 400.
        Round(1, 100, 1, 4);
        RunAction(new GolddiggingInitScreen { times = times, multiplier = mult });
        hole.Event("CLICK");
        Player.RunUntil(() => hole.ActiveStateName == "Wait", 200);
        // The new round opens with a key. AGAIN forces the hole back to Idle, as the scene would
        // make it pickable again.
        Round(1, 100, 1, 1, 4);
        RunAction(new GolddiggingInitScreen { times = times, multiplier = mult });
        hole.AddGlobalTransition("AGAIN", "Idle").Event("AGAIN");
        hole.Event("CLICK");
        Player.RunUntil(() => hole.ActiveStateName == "Wait", 200);
        // The repeated pick read the new round's key: the multiplier rose to 2, and chipsBonus is
        // still the first round's 400.
        Assert.Equal((2, 400), (State.spinResult.bonusGameInfo.multiplier, State.userInfo.chipsBonus));

        // Ten gold peaches pay 10 × 400 = 4000.
        Round(1, 100, 1, Enumerable.Repeat(4, 10).ToArray());
        RunAction(new HaiDaoInitScreen { times = times, multiplier = mult });
        foreach (var p in peaches) p.Fsm.Event("CLICK");
        var last = peaches[9].Fsm;
        Round(1, 100, 1, 1, 4);
        RunAction(new HaiDaoInitScreen { times = times, multiplier = mult });
        last.AddGlobalTransition("AGAIN", "Idle").Event("AGAIN");
        last.Event("CLICK");
        // 400 + 4000 = 4400, so chipsBonus carries across rounds and the key pick added nothing.
        // The peach returns to Idle because the new round still has its gold entry left.
        Assert.Equal((2, 4400, "Idle"), (State.spinResult.bonusGameInfo.multiplier, State.userInfo.chipsBonus, last.ActiveStateName));
    }

    [Fact]
    public void FireworksRoundPaysEachShotUntilAFailedOne()
    {
        // Room 11 at X2 with three shots: 10 and 20, then a failing 0.
        Round(11, 100, 2, 10, 20, 0);
        // The centre labels are only reachable through this VQS/Camera-score/Panel hierarchy and
        // their names, since nothing is passed to BanPhaoHoaInitScreen12.
        var panel = Obj("Panel", Obj("Camera-score", Obj("VQS")));
        var centre = Enumerable.Range(1, 5).Select(n => Widget<UILabel>("Label - Value " + n, panel).gameObject).ToArray();
        foreach (var c in centre) { c.AddComponent<UILabelIncrement>(); c.AddComponent<Animator>(); }
        RunAction(new BanPhaoHoaInitScreen12());

        var result = Widget<UILabel>("Result");
        var shots = Enumerable.Range(0, 5).Select(i =>
        {
            var shot = Obj("Phao " + i);
            shot.AddComponent<BoxCollider>();
            var fsm = Fsm(owner: shot);
            fsm.Fsm.AddState("Idle").AddTransition("CLICK", "Check");
            fsm.Fsm.AddState("Check", new BanPhaoHoaCheck { digEvent = Ev("DIG") }).AddTransition("DIG", "Show").AddTransition(FINISHED, "Idle");
            // Each shot's Show gets the TypePhao whose value equals its index.
            fsm.Fsm.AddState("Show", new BanPhaoHoaShow
            {
                Type = (BanPhaoHoaShow.TypePhao)i, valueText = Widget<UILabel>("value", shot).gameObject.AddComponent<UILabelIncrement>(),
                failEffectEvent = Ev("FAIL"), shootEffectEvent = Ev("SHOOT"), valueEffectEvent = Ev("VALUE"), resultEvent = Ev("RESULT"), doneEvent = Ev("DONE"), updateMoneyEvent = Ev("MONEY"),
            }).AddTransition("FAIL", "Show").AddTransition("SHOOT", "Show").AddTransition("VALUE", "Show").AddTransition("DONE", "Idle").AddTransition("RESULT", "Result");
            fsm.Fsm.AddState("Result", new BanPhaoUpdateResult { resultText = result.gameObject });
            return fsm;
        }).ToArray();
        Player.Run(1);
        // Only three are clicked, matching the three staged entries.
        foreach (var s in shots.Take(3)) s.Fsm.Event("CLICK");

        // The paying shots play "show Value" on their centre labels, while the failed one leaves
        // its animator untouched.
        Assert.Equal(new[] { "show Value", "show Value", null }, centre.Take(3).Select(c => c.GetComponent<Animator>().state));
        Assert.Equal(new[] { "SHOOT", "SHOOT", "FAIL" }, shots.Take(3).Select(s => s.Fsm.ReceivedEvents.First(n => n is "SHOOT" or "FAIL")));
        // The failed shot sends RESULT, which moves it to Result, where BanPhaoUpdateResult writes
        // the total.
        Assert.Equal("Result", shots[2].Fsm.ActiveStateName);
        Assert.Equal("6.000", result.text); // (10 + 20) × bet 100 × X2
        Assert.Equal(6000, State.userInfo.chipsBonus);
        Assert.Equal(6000, PlayerPrefs.GetInt("free/chips"));

        // After the failure, a fourth shot pays nothing.
        shots[3].Fsm.Event("CLICK");
        Assert.Equal(6000, State.userInfo.chipsBonus);
    }

    [Fact]
    public void KillTheBossRoundSpinsEveryStepAndTakesTheBossHp()
    {
        // Seven 4s, a key 1, then three pairs of 2 with 10, 15 and 20.
        Round(4, 100, 1, 4, 4, 4, 4, 4, 4, 4, 1, 2, 10, 2, 15, 2, 20);
        var hearts = Enumerable.Range(0, 20).Select(i => Widget<UISprite>("heart " + i).gameObject).ToList();
        var heartsFsm = Fsm("Hearts");
        heartsFsm.Fsm.AddState("Idle");
        // SUB HP is global, so the hearts machine takes it from any state. Sub returns to Idle on
        // FINISHED, so later hits are taken too.
        heartsFsm.Fsm.AddState("Sub", new KillBossSubBossHP3Q()).AddTransition(FINISHED, "Idle");
        heartsFsm.Fsm.AddGlobalTransition("SUB HP", "Sub");

        var boss = Fsm("Boss");
        var icon = Widget<UISprite>("icon1", boss.gameObject);
        Widget<UISprite>("icon2", boss.gameObject);
        UILabel times = Widget<UILabel>("Times"), mult = Widget<UILabel>("Multiplier"), spins = Widget<UILabel>("Spins"), win = Widget<UILabel>("Win"), hp = Widget<UILabel>("HP"), result = Widget<UILabel>("Result");
        var prizes = Enumerable.Range(1, 4).Select(i => Widget<UILabel>("Prize " + i).gameObject.AddComponent<UILabelIncrement>()).ToArray();
        boss.Fsm.AddState("Init", new KillBossSpinInit3Q { hearts = hearts.Select(h => (FsmGameObject)h).ToArray() }).AddTransition("START", "Spin"); // the init never finishes: a tap starts
        // Spin updates the spin label and spins column 2 until STOP. Show then loops back with
        // NEXT or ends with END.
        boss.Fsm.AddState("Spin", new KillBossUpdateSpinId3Q { lbSpinCount = spins }, new KillBossSpinColumn3Q { time = 0.05f, ColId = 2, stopEvent = Ev("STOP") }).AddTransition("STOP", "Show");
        boss.Fsm.AddState("Show", new KillBossShowResult3Q
        {
            times = times.gameObject, multiplier = mult.gameObject, lbPrize1 = prizes[0], lbPrize2 = prizes[1], lbPrize3 = prizes[2], lbPrize4 = prizes[3], lbWinChip = win, lbSubHP = hp,
            finishEvent = Ev("END"), continueEvent = Ev("NEXT"), updateMoneyEvent = Ev("MONEY"), attackBossEvent = Ev("ATTACK"), addMultiEvent = Ev("ADD X"), winchipEvent = Ev("WIN"),
            subHPTarget = To(heartsFsm), subHPEvent = Ev("SUB HP"), tenEffectEvent = Ev("TEN"), thuongEffectEvent = Ev("THUONG"), daoEffectEvent = Ev("DAO"), randomEffectEvent = Ev("RANDOM"),
        }).AddTransition("NEXT", "Spin").AddTransition("END", "Result");
        boss.Fsm.AddState("Result", new KillBossUpdateResult3Q { resultText = result.gameObject });
        Player.Run(1);
        boss.Fsm.Event("START");
        Player.RunUntil(() => boss.Fsm.ActiveStateName == "Result", 600);

        Assert.Equal("Result", boss.Fsm.ActiveStateName);
        int N(string e) => boss.Fsm.ReceivedEvents.Count(n => n == e);
        // The 11 STOP events match the 7 + 1 + 3 staged picks. ADD X is sent once, and ATTACK for
        // the other ten.
        Assert.Equal((11, 10, 1, 7, 1, 1, 1), (N("STOP"), N("ATTACK"), N("ADD X"), N("RANDOM"), N("DAO"), N("TEN"), N("THUONG")));
        Assert.Equal(("2", "0", "0", "X2", "+4.000", "-4"), (icon.spriteName, spins.text, times.text, mult.text, win.text, hp.text));
        // The first three prizes are 20, 15 and 10 × bet 100 × X2: 4000, 3000 and 2000.
        Assert.Equal(new long[] { 4000, 3000, 2000, 800 }, prizes.Select(p => p.value));
        Assert.Equal("11.800", result.text); // 7 × 400, then 2000 + 3000 + 4000 at X2
        Assert.Equal(11800, State.userInfo.chipsBonus);
        // 7 + 2 + 3 + 4 of 20 HP taken: 4 hearts are left
        Assert.Equal(Enumerable.Range(0, 20).Select(i => i < 4 ? null : "heartless"), hearts.Select(h => h.GetComponent<UISprite>().spriteName));
    }

    /// <summary>
    /// Builds an FSM whose Idle runs SLKCheckAutoSpinIdle with the given labels, then runs Player
    /// until the pay action sends PAID. Only GO is wired, so the wait ends only if the check sends
    /// GO and the action then sends PAID.
    /// </summary>
    static Fsm AutoPay(FsmStateAction pay, UILabel lbTime, UILabel lbMultiplier = null)
    {
        var fsm = Fsm("Auto").Fsm;
        fsm.AddState("Idle", new SLKCheckAutoSpinIdle { timeWait = 0.1f, lbMultiplier = lbMultiplier, lbTime = lbTime, IsTrue = Ev("GO"), IsFalse = Ev("NO") }).AddTransition("GO", "Pay");
        fsm.AddState("Pay", pay).AddTransition("PAID", "Paid");
        fsm.AddState("Paid");
        Player.RunUntil(() => fsm.ActiveStateName == "Paid", 120);
        return fsm;
    }

    /// <summary>
    /// Payout action for the AWS path. PAID ends AutoPay's wait, and errorFsm receives the message
    /// box event on a refusal.
    /// </summary>
    static AWSPlayBonusGameAuto AwsPay(UILabel value, GameObject error) =>
        new AWSPlayBonusGameAuto { valueText = value, successEvent = Ev("PAID"), errorFsm = error, updateMoneyEvent = Ev("MONEY") };

    [Fact]
    public void AutoBonusOnAwsPaysThePredictedWinAndInFreePlayTheRound()
    {
        long chips = LogIn().Chips;
        // Room 7 at X3, with a predicted win of 5000 staged.
        Round(7, 100, 3, 4);
        State.spinResult.preditBonusWinChips = 5000;
        UILabel lbMult = Widget<UILabel>("Mult"), lbTime = Widget<UILabel>("Time"), value = Widget<UILabel>("Value");
        var error = Fsm("Error").gameObject;
        var fsm = AutoPay(AwsPay(value, error), lbTime, lbMult);
        Assert.Equal(("Bắt đầu với điểm tích lũy X3", "0"), (lbMult.text, lbTime.text));
        // The predicted 5000 is paid, not the single staged 4, and client and server chips both
        // rise by it.
        Assert.Equal(("5.000", chips + 5000, chips + 5000), (value.text, State.userInfo.chips, Server.State.Find("demo").Chips));
        Assert.Contains("MONEY", fsm.ReceivedEvents);

        // Room 0 is the free-play case: the round's own picks are paid, and chips start at a known
        // 1000.
        Round(0, 100, 1, 4, 1, 4);
        State.userInfo.chips = 1000;
        AutoPay(AwsPay(value, error), lbTime);
        Assert.Equal(("1.200", 2200L, 2200L, 2200), (value.text, State.userInfo.chips, State.userInfo.chipsBonus, PlayerPrefs.GetInt("free/chips"))); // 4 × bet, then 4 × bet at X2
    }

    [Fact]
    public void BonusPayoutRefusedReportsTheErrorAndShowsTheMessage()
    {
        long chips = LogIn().Chips;
        Round(7, 100, 1, 4);
        // The server rejects this account name, so the AWS payout fails.
        State.userInfo.accountName = "nobody";
        var error = Fsm("Error");
        var fsm = RunAction(AwsPay(Widget<UILabel>("Value"), error.gameObject));
        // The last analytics event records the failure with its room, code, message and the
        // BONUSGAME action.
        var e = DeltaDNAManager.events.Last();
        Assert.Equal(new object[] { "error", 201, 0, "Người chơi không tồn tại", DeltaDNAManager.ErrorAction.BONUSGAME }, new[] { e.name, e.values["roomId"], e.values["code"], e.values["message"], e.values["action"] });
        Assert.Contains("MESSAGEBOX / Show", error.Fsm.ReceivedEvents);
        Assert.DoesNotContain("PAID", fsm.ReceivedEvents);
        Assert.Equal(chips, State.userInfo.chips);

        // Game-server path: this test stores no PendingBonus in Server.State.Bonuses.
        State.roomId = 1;
        fsm = RunAction(WsPay(Widget<UILabel>("Value"), error.gameObject));
        e = DeltaDNAManager.events.Last();
        Assert.Equal(new object[] { 1, -2, "Bạn không có lượt chơi thưởng" }, new[] { e.values["roomId"], e.values["code"], e.values["message"] });
        // Each refusal shows the message box once more, so the count is now 2.
        Assert.Equal(2, error.Fsm.ReceivedEvents.Count(n => n == "MESSAGEBOX / Show"));
        Assert.DoesNotContain("PAID", fsm.ReceivedEvents);
        // Neither refusal changed the chips.
        Assert.Equal(chips, State.userInfo.chips);
    }

    /// <summary>
    /// Same wiring as AwsPay, for the game-server path.
    /// </summary>
    static WSPlayBonusGameAuto WsPay(UILabel value, GameObject error) =>
        new WSPlayBonusGameAuto { valueText = value, successEvent = Ev("PAID"), errorFsm = error, updateMoneyEvent = Ev("MONEY") };

    [Fact]
    public void AutoBonusOnTheGameServerPaysTheRoundAndShowsTheChips()
    {
        long chips = LogIn().Chips;
        Round(1, 100, 1, 4, 1, 2, 20);
        // A pending bonus matching the staged round: bet 100, X1 and the same picks.
        Server.State.Bonuses["demo"] = new PendingBonus(100, 1, new[] { 4, 1, 2, 20 }); // as the spin drew it
        var value = Widget<UILabel>("Value");
        var shown = Widget<UILabel>("Chips").gameObject.AddComponent<UILabelIncrement>();
        var error = Fsm("Error").gameObject;
        // Runs the payout on an FSM owned by the shown chips label. Once PAID arrives, it runs
        // BonusGameSetBonusChip and BonusGameUpdateChipsText in Show.
        Fsm PayAndShow()
        {
            var fsm = Fsm(owner: shown.gameObject).Fsm;
            fsm.AddState("Pay", WsPay(value, error)).AddTransition("PAID", "Show");
            fsm.AddState("Show", new BonusGameSetBonusChip(), new BonusGameUpdateChipsText());
            Player.RunUntil(() => fsm.ActiveStateName == "Show", 60);
            return fsm;
        }
        Assert.Contains("MONEY", PayAndShow().ReceivedEvents);
        Assert.Equal(("4.400", chips + 4400, chips + 4400), (value.text, State.userInfo.chips, Server.State.Find("demo").Chips)); // 400, then 20 × 100 at X2
        // The paid bonus is removed on the server, so it cannot be paid again.
        Assert.False(Server.State.Bonuses.ContainsKey("demo"));
        // After Show, chipsBonus and the shown label both hold the new chip total.
        Assert.Equal((State.userInfo.chips, State.userInfo.chips), (State.userInfo.chipsBonus, shown.value));

        // Free play in room 0 with chips set to 1000. No PendingBonus is stored for this round.
        Round(0, 100, 1, 4, 1, 4);
        State.userInfo.chips = 1000;
        PayAndShow();
        Assert.Equal(("1.200", 2200L, 2200), (value.text, shown.value, PlayerPrefs.GetInt("free/chips"))); // 4 × bet, then 4 × bet at X2
    }
}
