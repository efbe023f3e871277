/*
 * Checks the slot-machine side of the game through its PlayMaker actions: joining and leaving
 * rooms, setting up reels and screens, spinning on each server and on the device, landing reels,
 * showing wins, free spins and jackpots, and loading pay tables and spin history. Each fact builds
 * GameObjects and FSMs with the base class helpers, runs one action or a small FSM around it for
 * some frames, then checks the client State, the server's record for the account, widget fields or
 * the events an FSM received. Several game statics carry over from one fact to the next, so each
 * fact sets the ones it reads, such as Shared.Done, Shared.Cells and
 * BetlinesActionBase.choosedLines, before running the action that reads them.
 */
using System.Collections;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using GameServer;
using Xunit;
using WS = WSBase.WSType;

namespace Game.Tests;

public class SlotTests : Host
{
    /// <summary>
    /// Lets assertions read messageContent, the text that the message-box actions show, as Box.Text
    /// through a nested subclass.
    /// </summary>
    class Box : MessageBoxBase { public static string Text => messageContent; }

    /// <summary>The game's shared statics, which Host does not reset.</summary>
    class Shared : IngameHilightBase
    {
        /// <summary>
        /// Holds the FSM of each visible cell, stored by room setup in the same order as the slots
        /// array passed in. It is nulled before the 15-line setup so that a leftover array cannot
        /// pass the check.
        /// </summary>
        public static Fsm[] Cells { get => hilightSlotFsms; set => hilightSlotFsms = value; }
        /// <summary>
        /// The count of free spins done, which the start-spin, spin-result and free-spin summary
        /// actions read or change.
        /// </summary>
        public static int Done { get => freeSpinDone; set => freeSpinDone = value; }
        /// <summary>
        /// The chips earned over the free spins, shown by the free-spin summary and reset when it
        /// closes.
        /// </summary>
        public static int Earned { get => freeSpinEarned; set => freeSpinEarned = value; }
    }

    /// <summary>An FSM that runs the action on its first frame, and again on each "AGAIN".</summary>
    static Fsm Repeat(FsmStateAction action, GameObject owner = null)
    {
        // The helper returns a component, and states go on its inner Fsm.
        var fsm = Fsm("Repeat", owner).Fsm;
        // Run finishes to Done, and "AGAIN" from either state re-enters Run. A single action
        // instance can therefore be run again after State changes, so one configured action is
        // checked across several cases.
        fsm.AddState("Run", action).AddTransition(HutongGames.PlayMaker.Fsm.FINISHED, "Done").AddTransition("AGAIN", "Run");
        fsm.AddState("Done").AddTransition("AGAIN", "Run");
        // Three frames let the FSM start and make its first pass through Run before the caller
        // asserts.
        Player.Run(3);
        return fsm;
    }

    /// <summary>
    /// Creates a server account with the given chips (one million by default), logs in by its name
    /// and returns it, so server-side chips and room can be compared with State.
    /// </summary>
    static Account NewPlayer(long chips = 1_000_000) => LogIn(NewAccount(chips).Name);

    static GameObject Label(string name, GameObject parent = null) => Widget<UILabel>(name, parent).gameObject;

    /// <summary>
    /// The label is wired into the counter because the actions write numbers to
    /// UILabelIncrement.value, and the assertions read that field rather than label text.
    /// </summary>
    static UILabelIncrement Counter(string name)
    {
        var label = Widget<UILabel>(name);
        var counter = label.gameObject.AddComponent<UILabelIncrement>();
        counter.label = label;
        return counter;
    }

    static GameObject Button(string name) => Widget<UIButton>(name).gameObject;

    /// <summary>
    /// A bare FSM that the web actions get as their errorFsm.
    /// </summary>
    static GameObject ErrorFsm() => Fsm("Error").gameObject;

    /// <summary>
    /// Joins a room on the given server type (VQS by default). Success shows as "JOINED" in the
    /// returned FSM's ReceivedEvents.
    /// </summary>
    static Fsm Join(int room, WS ws = WS.VQS) => RunAction(new WSJoinRoom { roomId = room, successEvent = Ev("JOINED"), wsType = ws });

    /// <summary>
    /// The 1000-frame limit gives the action room to wait for a reply within its 15-second timeOut
    /// before the helper returns.
    /// </summary>
    static Fsm Spin(WS ws = WS.VQS) => RunAction(new WSSpin { errorFsm = ErrorFsm(), successEvent = Ev("SPUN"), timeOut = 15f, wsType = ws }, maxFrames: 1000);

    /// <summary>Reels "1".."5" of "Slot 0".."Slot 3" (icon, bg-hilight), with an FSM on each of the 15 visible cells.</summary>
    static GameObject Reels(out FsmGameObject[] cells)
    {
        // Reel columns are named "1".."5" under one root, because the actions find them by path,
        // for example "4/Slot 2/bg-hilight".
        var machine = Obj("Machine");
        cells = new FsmGameObject[15];
        for (int reel = 1; reel <= 5; reel++)
        {
            var column = Obj(reel.ToString(), machine);
            for (int j = 0; j <= 3; j++)
            {
                var slot = Widget<UISprite>("Slot " + j, column).gameObject;
                // The rows are 250 apart, going downward: j 0..3 gives y 375, 125, -125 and -375.
                // Slot 0 is the row above the three counted cells.
                slot.transform.localPosition = new Vector3(0, 375 - 250 * j, 0);
                Widget<UISprite>("icon", slot);
                // Slot 0 gets only an icon. It has no highlight, no FSM and no place in cells, so
                // only rows 1 to 3 make the 15 cells.
                if (j == 0) continue;
                var bg = Widget<UISprite>("bg-hilight", slot).gameObject;
                bg.AddComponent<UISpriteAnimation>();
                bg.AddComponent<IconFrame>();
                slot.AddComponent<PlayMakerFSM>();
                // The index goes row by row: (row - 1) * 5 + column - 1. Reel 3, Slot 2 gives 5 +
                // 2 = 7, which is the cell checked after room setup, and reel 4, Slot 1 gives 3.
                cells[(j - 1) * 5 + reel - 1] = slot;
            }
        }
        return machine;
    }

    [Fact]
    public void EnteringSetsUpTheMachineAndLeavingClearsTheRoom()
    {
        var account = NewPlayer();
        // Room 2 on the VQS server: the reply sets the room's bet to 1000 and chooses all 20
        // lines, and the server now records the account in room 2.
        Assert.Contains("JOINED", Join(2).ReceivedEvents);
        Assert.Equal((2, 1000, 20, 2), (State.roomId, State.roomInfo[2].bet, State.betLines.Count, Server.State.SlotPlayer(account).Room));
        Assert.Equal("[1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20]", State.betLinesText);

        var machine = Reels(out var cells);
        // Four atlases, one per index. Room setup for room 2 must pick atlas 2 for the highlights
        // and the texture named "2-bg".
        var atlases = Enumerable.Range(0, 4).Select(i => (FsmGameObject)Widget<UIAtlas>("Atlas " + i).gameObject).ToArray();
        var background = Widget<UITexture>("Background");
        RunAction(new IngameInitRoom { slots = cells, roomAtlases = atlases, slotsBackground = background.gameObject }, machine);
        Assert.Equal("2-bg", background.mainTexture.name);
        Assert.Same(atlases[2].Value.GetComponent<UIAtlas>(), machine.transform.Find("4/Slot 2/bg-hilight").GetComponent<UISprite>().atlas);
        // Cell 7 is reel 3, Slot 2 by the index rule in Reels, so this shows that the stored FSMs
        // keep the order of the slots array.
        Assert.Same(cells[7].Value.GetComponent<PlayMakerFSM>().Fsm, Shared.Cells[7]);

        var screen = new IngameInitScreen
        {
            background = Obj("Bg"), freeSpinRemain = Obj("FreeSpins"), winChip = Label("Win"), chargeButton = Button("Charge"),
            chargeButton2 = Button("Charge2"), coinIcons = new FsmGameObject[] { Widget<UISprite>("Coin").gameObject }, doubleDownTextObj = Obj("DDText"),
            doubleDown = Widget<UIButton>("DD"), doubleDownBig = Widget<UIButton>("DDBig"),
        };
        // The charge button needs an FSM component because the room 0 case checks that the FSM
        // gets disabled.
        screen.chargeButton.Value.AddComponent<PlayMakerFSM>();
        // Set to a non-null array so the next check shows that screen setup clears the
        // chosen-lines array.
        BetlinesActionBase.choosedLines = new bool[20];
        var screenFsm = Repeat(screen);
        // In a server room the win label starts at "0", the coin icon is "icon-sao" and charging
        // is enabled, while double-down stays off.
        Assert.Equal(("0", "icon-sao", true), (screen.winChip.Value.GetComponent<UILabel>().text, screen.coinIcons[0].Value.GetComponent<UISprite>().spriteName, screen.chargeButton.Value.GetComponent<UIButton>().isEnabled));
        Assert.False(screen.doubleDown.isEnabled || screen.doubleDownTextObj.activeSelf);
        Assert.Null(BetlinesActionBase.choosedLines);

        var rows = Obj("Rows");
        // Rows are named "Row 1".."Row 20" in order, so the names show which line numbers the
        // action turned on.
        for (int i = 1; i <= 20; i++) Obj("Row " + i, rows);
        State.betLines = new ArrayList { 2, 5 };
        RunAction(new IngameShowBetRows(), rows);
        Assert.Equal(new[] { "Row 2", "Row 5" }, rows.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        var info = new IngameUpdateBetInfo { betChip = Counter("Bet").gameObject, betLines = Counter("Lines").gameObject, totalBet = Counter("Total").gameObject };
        RunAction(info);
        // Total is bet times line count: 1000 * 2 lines = 2000.
        Assert.Equal(2000, info.totalBet.Value.GetComponent<UILabelIncrement>().value);
        // cells[3] is reel 4, Slot 1. Slot setup gives it a random icon numbered 1 to 7 and hides
        // its highlight.
        RunAction(new IngameInitSlot(), cells[3].Value);
        Assert.InRange(int.Parse(cells[3].Value.transform.Find("icon").GetComponent<UISprite>().spriteName), 1, 7);
        Assert.False(cells[3].Value.transform.Find("bg-hilight").gameObject.activeSelf);
        var sub = Obj("Sub");
        RunAction(new IngameInitSubscreen { initScreens = new FsmString[] { "InGame - Paylines" } }, sub);
        // The subscreen is created from the named prefab under the owner, so its name gets
        // "(Clone)" as Instantiate gives it.
        Assert.Equal("InGame - Paylines(Clone)", sub.transform.GetChild(0).name);

        RunAction(new WSLeaveRoom());
        // Leaving sets the client room to -1 and the server's room for the account to 0.
        Assert.Equal((-1, 0), (State.roomId, Server.State.SlotPlayer(account).Room));

        // A room the server does not have: its refusal shows and the room stays unset.
        Join(7);
        // The refusal text appears in the message box, and roomId keeps the -1 from leaving.
        Assert.Equal(("Phòng không tồn tại", -1), (Box.Text, State.roomId));

        // Room 11 is set up on the device alone: joined once, no request to the server.
        int sent = WWW.requested.Count;
        // "JOINED" is received exactly once, and the device room starts with 100,000,000 chips.
        Assert.Single(Join(11).ReceivedEvents, "JOINED");
        Assert.Equal((sent, 11, 100000000L), (WWW.requested.Count, State.roomId, State.userInfo.chips));

        // Room 0, on the device: local defaults, coins, no charging, room 2's background.
        Join(0);
        // Room 0 uses the device defaults: a bet of 10000 and 15 lines.
        Assert.Equal((0, 100000000L, 10000, 15), (State.roomId, State.userInfo.chips, State.roomInfo[0].bet, State.betLines.Count));
        // Running the same screen action again in room 0 switches the coin sprite to "icon-coin"
        // and disables the charge button's FSM.
        screenFsm.Event("AGAIN");
        Assert.Equal(("icon-coin", false), (screen.coinIcons[0].Value.GetComponent<UISprite>().spriteName, screen.chargeButton.Value.GetComponent<PlayMakerFSM>().enabled));

        // The 15-line and TDK machines.
        State.roomId = 8;
        RunAction(new TDK.PlayMaker.IngameInitRoomTDK { slots = cells, roomAtlases = atlases, slotsBackground = background.gameObject }, machine);
        Assert.Equal("tdk1", background.mainTexture.name);
        // With 2 free spins left, the 15-line screen must turn on the free-spin counter that was
        // hidden just below.
        State.userInfo.freeSpins = 2;
        var screen12 = new IngameInitScreen12 { freeSpinRemain = Obj("FreeSpins12"), winChip = Label("Win12"), chargeButton = Button("Charge12"), doubleDownTextObj = Obj("DDText12"), doubleDown = Widget<UIButton>("DD12") };
        screen12.freeSpinRemain.Value.SetActive(false);
        screen12.chargeButton.Value.AddComponent<PlayMakerFSM>();
        RunAction(screen12);
        Assert.True(screen12.freeSpinRemain.Value.activeSelf);
        Shared.Cells = null;
        RunAction(new IngameInitRoom12 { slots = cells }, machine);
        Assert.Same(cells[14].Value.GetComponent<PlayMakerFSM>().Fsm, Shared.Cells[14]);
        RunAction(new IngameInitSlot12(), cells[0].Value);
        // On the 15-line machine, slot setup draws icons from 1 to 12.
        Assert.InRange(int.Parse(cells[0].Value.transform.Find("icon").GetComponent<UISprite>().spriteName), 1, 12);
    }

    [Fact]
    public void BetLinesAreChosenAndSaved()
    {
        State.betLines = new ArrayList { 1, 3 };
        BetlinesActionBase.choosedLines = null;
        Assert.Contains("DONE", RunAction(new BetlinesInitScreen { successTarget = new FsmEventTarget(), successEvent = Ev("DONE") }).ReceivedEvents);
        var toggles = Enumerable.Range(1, 20).Select(i => Widget<UIToggle>(i.ToString())).ToArray();
        RunAction(new BetlinesUpdateState(), toggles[2].gameObject);
        Assert.True(toggles[2].value);
        toggles[1].value = true;
        RunAction(new BetlinesToggleLine(), toggles[1].gameObject);
        RunAction(new BetlinesSaveChoice { successTarget = new FsmEventTarget(), successEvent = Ev("ONE") });
        Assert.Equal("[1,2,3]", State.betLinesText);

        RunAction(new BetlinesSelectLines { selectLines = BetlinesSelectLines.SelectLinesType.Select_Even, successTarget = new FsmEventTarget(), successEvent = Ev("DONE") });
        RunAction(new BetlinesSaveChoice { successTarget = new FsmEventTarget(), successEvent = Ev("ONE") });
        // Select_Even leaves only the even lines, and saving writes them in order.
        Assert.Equal("[2,4,6,8,10,12,14,16,18,20]", State.betLinesText);

        // No line chosen: line 1 is kept and the screen is told.
        RunAction(new BetlinesSelectLines { selectLines = BetlinesSelectLines.SelectLinesType.Select_None, successTarget = new FsmEventTarget(), successEvent = Ev("DONE") });
        toggles[0].value = false;
        RunAction(new BetlinesToggleLine(), toggles[0].gameObject);
        var save = RunAction(new BetlinesSaveChoice { successTarget = new FsmEventTarget(), successEvent = Ev("ONE") });
        Assert.Contains("ONE", save.ReceivedEvents);
        // With nothing chosen, the save sends "ONE", writes "[1]" and sets choosedLines[0] back to
        // true.
        Assert.Equal(("[1]", true), (State.betLinesText, BetlinesActionBase.choosedLines[0]));

        BetlinesActionBase.choosedLines = null;
        State.betLines = new ArrayList { 15 };
        RunAction(new BetlinesInitScreen12 { successTarget = new FsmEventTarget(), successEvent = Ev("DONE") });
        Assert.Equal(15, BetlinesActionBase.choosedLines.Length);
        Assert.True(BetlinesActionBase.choosedLines[14]);
        // Each screen makes the array its own size when the other screen's is left over.
        State.betLines = new ArrayList { 20 };
        RunAction(new BetlinesInitScreen { successTarget = new FsmEventTarget(), successEvent = Ev("DONE") });
        Assert.True(BetlinesActionBase.choosedLines[19]);
        State.betLines = new ArrayList { 15 };
        RunAction(new BetlinesInitScreen12 { successTarget = new FsmEventTarget(), successEvent = Ev("DONE") });
        Assert.Equal(15, BetlinesActionBase.choosedLines.Length);
    }

    [Fact]
    public void SpinsAreChargedAndReadOnEveryServer()
    {
        var account = NewPlayer();
        Join(1);
        var target = Fsm("Spinner");
        target.Fsm.AddState("Idle");
        // One frame starts the target FSM so it can receive events.
        Player.Run(1);
        // Sends straight to that FSM component, so ReceivedEvents on it shows what the spin
        // actions sent.
        var toSpinner = new FsmEventTarget { target = FsmEventTarget.EventTarget.FSMComponent, fsmComponent = target };
        RunAction(new IngameSpin { eventTarget = toSpinner, eventName = Ev("SPIN") });
        Assert.Contains("SPIN", target.Fsm.ReceivedEvents);

        var money = Counter("Money");
        var free = Obj("Free");
        // The count label sits at "Offset - freespin count/FreeCount Label" under free, the path
        // the 15-line start-spin writes.
        Label("FreeCount Label", Obj("Offset - freespin count", free));
        var start = new IngameStartSpin
        {
            moneyLabel = money, spinButton = Button("Spin"), DoubleDownText = Obj("DDText"), DoubleDownButton = Button("DD"), DoubleDownButtonBig = Button("DDBig"),
            betLines = Button("Lines"), autoSpin = Button("Auto"), freeSpinCount = free, doubleDownAnimator = Obj("Anim").AddComponent<Animator>(),
        };
        // No free spins done, so starting a spin charges the stake.
        Shared.Done = 0;
        RunAction(start);
        // Room 1 has a bet of 100 on 20 lines, so the money label drops by 2000 at once, before
        // any server reply. The spin button turns off, isSpinning turns on and the animator goes
        // to "LieuHide".
        Assert.Equal((account.Chips - 100 * 20, false, true, "LieuHide"), (money.value, start.spinButton.Value.GetComponent<UIButton>().isEnabled, State.isSpinning, start.doubleDownAnimator.state));

        long before = account.Chips;
        Assert.Contains("SPUN", Spin().ReceivedEvents);
        // The server takes the 2000 stake and adds the win, and the client's chips must equal the
        // server's.
        Assert.Equal((account.Chips, before - 2000 + State.spinResult.winChips), (State.userInfo.chips, account.Chips));
        // The reply is read as 5 reels of 3 symbols each and 20 line pays.
        Assert.Equal((5, 3, 20), (State.spinResult.slots.Count, ((ArrayList)State.spinResult.slots[4]).Count, State.spinResult.pays.Length));
        // Room 1's jackpot is taken from the server's jackpot table.
        Assert.Equal(Server.State.SlotJackpots[1], State.roomInfo[1].jackpot);

        var stop = new IngameStopSpin { spinButton = Widget<UIButton>("Spin2"), betLines = Widget<UIButton>("Lines2"), autoSpin = Widget<UIButton>("Auto2") };
        // The spin button starts off so the stop action has to turn it on again.
        stop.spinButton.isEnabled = false;
        RunAction(stop);
        Assert.True(stop.spinButton.isEnabled && !State.isSpinning);

        // The other servers: each charges the stake and its reply is read in full.
        foreach (var (room, ws, local) in new[] { (101, WS.TQ, 4), (204, WS.TDK, 10), (301, WS.THAPNHI, 11) })
        {
            Join(room, ws);
            // The stake is the bet of the client room that the server room maps to, times the line
            // count, or nothing while free spins remain. Room 101 on TQ is client room 4, 204 on
            // TDK is 10, and 301 on THAPNHI is 11.
            before = account.Chips - (State.userInfo.freeSpins > 0 ? 0 : (long)State.roomInfo[local].bet * State.betLines.Count);
            Spin(ws);
            Assert.Equal((local, account.Chips, before + State.spinResult.winChips), (State.roomId, State.userInfo.chips, account.Chips));
        }
        // The last server, THAPNHI, pays 15 lines, and client room 13 holds the server's jackpot
        // for room 303.
        Assert.Equal((15, Server.State.SlotJackpots[303]), (State.spinResult.pays.Length, State.roomInfo[13].jackpot));
        State.userInfo.freeSpins = 3;
        free.SetActive(false);
        RunAction(new IngameStartSpin12 { moneyLabel = money, spinButton = Button("Spin12"), DoubleDownText = Obj("DDText12"), DoubleDownButton = Button("DD12"), betLines = Button("Lines12"), autoSpin = Button("Auto12"), freeSpinCount = free, doubleDownAnimator = start.doubleDownAnimator });
        // With 3 free spins, the 15-line start-spin shows 2 left (3 - 1), turns the counter on and
        // counts one spin done.
        Assert.Equal(("QUAY MIỄN PHÍ: 2", true, 1), (free.transform.Find("Offset - freespin count/FreeCount Label").GetComponent<UILabel>().text, free.activeSelf, Shared.Done));

        // Auto-spin on: stop sprites, first spin sent; then too few chips: only the notice.
        var auto = Button("AutoSpin");
        RunAction(new IngameAutoSpin { eventTarget = toSpinner, eventName = Ev("AUTO") }, auto);
        // Auto-spin on swaps the button to the stop sprite and sends the first spin at once.
        Assert.Equal((true, "btn-stopautospin"), (State.isAutoSpin, auto.GetComponent<UIButton>().normalSprite));
        Assert.Contains("AUTO", target.Fsm.ReceivedEvents);
        // 10 chips is below the 2000 stake. Auto-spin stays on, but the plain spin is refused with
        // the notice and "SPIN2" is never sent.
        State.userInfo.chips = 10;
        RunAction(new IngameAutoSpin { eventTarget = toSpinner, eventName = Ev("AUTO") }, auto);
        RunAction(new IngameSpin { eventTarget = toSpinner, eventName = Ev("SPIN2") });
        Assert.Equal((true, "Bạn không có đủ sao để quay. Hãy nạp thêm sao để chơi game."), (State.isAutoSpin, Box.Text));
        Assert.DoesNotContain("SPIN2", target.Fsm.ReceivedEvents);
    }

    [Fact]
    public void SpinErrorsAndTimeoutLogOut()
    {
        var account = NewPlayer();
        Join(1);
        // The server account gets 100 chips against a 2000 stake, so the server refuses. The
        // refusal is shown, and the player stays logged in.
        account.Acc1Chips = 100;
        Spin();
        Assert.Equal(("Bạn không có đủ sao để quay", true), (Box.Text, State.isLoggedIn));

        // A token the server rejects logs the player out and clears the auto-login setting. An
        // "error" event with code -1 goes to the analytics manager.
        State.userInfo.token = "expired";
        PlayerPrefs.SetInt("settings/autoLogin", 1);
        Spin();
        Assert.Equal((false, 0), (State.isLoggedIn, PlayerPrefs.GetInt("settings/autoLogin")));
        Assert.Equal(-1, DeltaDNAManager.events.Last(e => e.name == "error").values["code"]);

        State.isLoggedIn = true;
        // A spin on server type 9 ends with the network-problem message and a logout.
        var late = new WSSpin { errorFsm = ErrorFsm(), successEvent = Ev("SPUN"), timeOut = 15f, wsType = (WS)9 };
        RunAction(late, maxFrames: 1000);
        Assert.Equal(("Internet có vấn đề. Xin vui lòng đăng nhập và thử lại.", false), (Box.Text, State.isLoggedIn));

        State.isLoggedIn = true;
        // The spin-error action logs out on its own.
        RunAction(new IngameSpinError());
        Assert.False(State.isLoggedIn);
    }

    [Fact]
    public void FreePlaySpinsOnTheDevice()
    {
        Join(0);
        // All 20 lines on room 0's bet of 10000 give a stake of 200000 per spin, unless free spins
        // are left.
        State.betLines = new ArrayList { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 };
        foreach (var ws in new[] { WS.VQS, WS.TQ, WS.TDK })
        {
            long before = State.userInfo.chips - (State.userInfo.freeSpins > 0 ? 0 : 200000);
            Assert.Contains("SPUN", Spin(ws).ReceivedEvents);
            Assert.Equal((before + State.spinResult.winChips, 20), (State.userInfo.chips, State.spinResult.pays.Length));
            // Device spins give no payHilines.
            Assert.Null(State.spinResult.payHilines);
        }
        State.betLines = new ArrayList { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };
        Spin(WS.THAPNHI);
        // The 15-line device spin saves its free spins and chips to PlayerPrefs under "free/spins"
        // and "free/chips".
        Assert.Equal((15, 4), (State.spinResult.pays.Length, PlayerPrefs.GetInt("free/spins")));
        Assert.Equal((int)State.userInfo.chips, PlayerPrefs.GetInt("free/chips"));

        // The rules: every paying line is the same symbol from the left on its cells, paid by its row;
        // crown x5 wins the jackpot, stars give free spins, bonus symbols a 10-dig bonus round.
        UnityEngine.Random.InitState(11);
        bool jackpot = false, freeSpins = false, bonus = false;
        var lines = new ArrayList(Enumerable.Range(1, 20).ToArray());
        // Up to 20000 spins, stopping once a jackpot, free spins and a bonus round have each been
        // seen.
        for (int i = 0; i < 20000 && !(jackpot && freeSpins && bonus); i++)
        {
            // Bet 100 on all 20 lines.
            SpinFree.GetInstance().Spin(100, lines, State);
            var sr = State.spinResult;
            long win = 0;
            bool hit = false;
            foreach (var line in sr.payLines ?? new List<PayLine>())
            {
                // Each pay indexes a prize row used as symbol, count from the left, prize type and
                // multiplier, in that order.
                var row = PRIZE_MAP.PRIZE_MAPS[sr.pays[line.line - 1]];
                // The matched cells must be the first row[1] cells of the line's path.
                Assert.Equal(SpinFree.LINES[line.line - 1].Take(row[1]), line.matched.Cast<int>());
                // A cell number is column cell % 5 and row cell / 5. For example, cell 7 is column
                // 2, row 1.
                Assert.All(line.matched.Cast<int>(), cell => Assert.Equal(row[0], sr.GetSlot(cell % 5, cell / 5)));
                // The line pays multiplier times the bet of 100. A multiplier of 25 adds 2500.
                win += row[3] * 100;
                hit |= row[2] == PRIZE_TYPE.PRIZE_JACKPOT;
            }
            // winChips must be the sum of the line pays, and isWinJackpot must be true only if
            // some line has the jackpot prize type.
            Assert.Equal((win, hit), (sr.winChips, sr.isWinJackpot));
            jackpot |= hit;
            freeSpins |= sr.freeSpins > 0;
            if (sr.bonusGameInfo == null) continue;
            bonus = true;
            // Bonus data counts a 4 as one dig, and a 2 as one dig followed by a prize of 10, 15
            // or 20, which is skipped. Any other entry must be 1 and is not counted. For example,
            // 4, 2, 15, 1 counts two digs.
            var data = sr.bonusGameInfo.data.Cast<int>().ToList();
            int digs = 0;
            for (int k = 0; k < data.Count; k++)
                if (data[k] == 4) digs++;
                else if (data[k] == 2) { digs++; Assert.Contains(data[++k], new[] { 10, 15, 20 }); }
                else Assert.Equal(1, data[k]);
            Assert.Equal(10, digs);
        }
        Assert.True(jackpot && freeSpins && bonus);

        // The 15-line room: its three jackpots are idJackpot 0-2, and its bonus rows start the bonus round.
        var jackpots = new HashSet<int>();
        lines = new ArrayList(Enumerable.Range(1, 15).ToArray());
        // Up to 300000 spins of 15 lines, until all three jackpot ids have been hit.
        for (int i = 0; i < 300000 && jackpots.Count < 3; i++)
        {
            SpinFree.GetInstance().Spin12(100, lines, State);
            var sr = State.spinResult;
            var hits = new List<int>();
            foreach (var line in sr.payLines ?? new List<PayLine>())
            {
                var row = PRIZE_MAP.PRIZE_MAPS_THAPNHI[sr.pays[line.line - 1]];
                Assert.Equal(SpinFree.LINES_THAPNHI[line.line - 1].Take(row[1]), line.matched.Cast<int>());
                // Prize types 1 to 3 are the jackpots, as idJackpot 0 to 2. Type 4 and above must
                // come with bonus round info.
                if (row[2] >= 1 && row[2] <= 3) hits.Add(row[2] - 1);
                if (row[2] >= 4) Assert.NotNull(sr.bonusGameInfo);
            }
            Assert.Equal(hits.Count > 0, sr.isWinJackpot);
            // When several lines hit jackpots, idJackpot is the last line's.
            if (sr.isWinJackpot) Assert.Equal(hits.Last(), sr.idJackpot);
            jackpots.UnionWith(hits);
        }
        Assert.Equal(3, jackpots.Count);
    }

    [Fact]
    public void ReelsSpinAndLandTheResult()
    {
        var machine = Reels(out _);
        // Five reels of three symbols, top to bottom. Reel 3 should land 7, 3, 5 and reel 4 should
        // land 1, 5, 2.
        State.spinResult.slots = new ArrayList { new ArrayList { 1, 1, 1 }, new ArrayList { 2, 2, 2 }, new ArrayList { 7, 3, 5 }, new ArrayList { 1, 5, 2 }, new ArrayList { 4, 4, 4 } };
        var three = Fsm(owner: machine.transform.Find("3").gameObject).Fsm;
        // Reel 3 runs the standard column spin and reel 4 the 15-line one, each leaving to
        // "Stopped" on STOPPED.
        three.AddState("Spin", new IngameSpinColumn { topLimit = 625f, bottomLimit = -625f, speed = 3000f, stopEvent = Ev("STOPPED") }).AddTransition("STOPPED", "Stopped");
        three.AddState("Stopped");
        var four = Fsm(owner: machine.transform.Find("4").gameObject).Fsm;
        four.AddState("Spin", new IngameSpinColumn12 { topLimit = 625f, bottomLimit = -625f, speed = 3000f, stopEvent = Ev("STOPPED") }).AddTransition("STOPPED", "Stopped");
        four.AddState("Stopped");
        Player.Run(60);
        // After 60 frames both reels are still spinning, because nothing stops a column until it
        // is told to.
        Assert.Equal(("Spin", "Spin"), (three.ActiveStateName, four.ActiveStateName));

        var columnId = new FsmInt();
        var choose = Repeat(new IngameChooseColumn { columnId = columnId, finishEvent = Ev("CHOSEN") });
        var picks = new List<int> { columnId.Value };
        for (int i = 0; i < 5; i++) { choose.Event("AGAIN"); picks.Add(columnId.Value); }
        // The first five picks are 1 to 5 in some order, and the sixth is 0.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 0 }, picks.Take(5).Order().Append(picks[5]));

        // columnId 2 stops reel "3", which lands slots[2].
        RunAction(new IngameStopColumn { columnId = 2 });
        // Waits up to 600 frames for the column to settle and raise STOPPED.
        Player.RunUntil(() => three.ActiveStateName == "Stopped", 600);
        RunAction(new IngameStopColumn { columnId = 3 });
        Player.RunUntil(() => four.ActiveStateName == "Stopped", 600);
        string Icon(string path) => machine.transform.Find(path + "/icon").GetComponent<UISprite>().spriteName;
        Assert.Equal(new[] { "7", "3", "5", "1", "5", "2" }, new[] { "3/Slot 1", "3/Slot 2", "3/Slot 3", "4/Slot 1", "4/Slot 2", "4/Slot 3" }.Select(Icon));
        // After landing, Slot 0 is back at its starting y of 375.
        Assert.Equal(375f, machine.transform.Find("3/Slot 0").localPosition.y);
        var bg = Enumerable.Range(1, 3).Select(j => machine.transform.Find("4/Slot " + j + "/bg-hilight")).ToArray();
        Assert.Equal(new[] { "dragon_00000", "5h", "monkey_00000" }, bg.Select(t => t.GetComponent<UISprite>().spriteName));
        // For symbols 1, 5 and 2, the 15-line stop sets these highlight sprites and turns on the
        // icon frame for the first and third only.
        Assert.Equal(new[] { true, false, true }, bg.Select(t => t.GetComponent<IconFrame>().enabled));
    }

    [Fact]
    public void SpinResultsShowTheWinAndWhatFollows()
    {
        // Room 1 with a bet of 100 on 20 lines, 50000 chips and a win of 2500, with no free spins
        // done and auto-spin off.
        State.roomId = 1;
        State.roomInfo[1].bet = 100;
        State.betLines = new ArrayList(Enumerable.Range(1, 20).ToArray());
        State.userInfo.chips = 50000;
        State.spinResult = new SpinResult { winChips = 2500 };
        State.isAutoSpin = false;
        Shared.Done = 0;
        var counter = Fsm("Counter");
        counter.Fsm.AddState("Shown");
        var result = new IngameUpdateSpinResult
        {
            winLabel = Counter("Win"), moneyLabel = Counter("Money"), jackpotLabel = Counter("Jackpot"), freeSpinCount = counter, doubleDown = Widget<UIButton>("DD"),
            doubleDownBig = Widget<UIButton>("DDBig"), winText = Widget<UILabel>("WinText"), doubleDownTextObj = Obj("DDObj"), doubleDownText = Widget<UILabel>("DDText"),
            doubleDownAnimator = Obj("Anim").AddComponent<Animator>(),
        };
        var shown = Repeat(result);
        // Outside free spins the win and money counters take the result, and double-down is
        // offered.
        Assert.Equal((2500L, 50000L, "ĂN 40.000", true), (result.winLabel.value, result.moneyLabel.value, result.doubleDownText.text, result.doubleDown.isEnabled));
        // With free spins done above zero, the same result hides the free-spin counter and
        // withholds double-down.
        Shared.Done = 2;
        shown.Event("AGAIN");
        Assert.Contains("MACHINE / Hide Free Spin Counter", counter.Fsm.ReceivedEvents);
        Assert.False(result.doubleDown.isEnabled || result.doubleDownTextObj.activeSelf);

        var chips = Counter("Chips");
        RunAction(new IngameUpdateUserChips { chips = new FsmOwnerDefault() }, chips.gameObject);
        var jackpotWin = Counter("JackpotWin");
        RunAction(new IngameUpdateJackpotChipsText(), jackpotWin.gameObject);
        // The chips counter shows the user's chips and the jackpot-win counter shows winChips.
        Assert.Equal((50000L, 2500L), (chips.value, jackpotWin.value));
        var icon = Widget<UISprite>("JackpotIcon");
        var letters = new List<string>();
        var iconFsm = Repeat(new IngameUpdateJackpotIcon { spriteIcon = icon });
        foreach (int id in new[] { 0, 1, 2 })
        {
            State.spinResult.idJackpot = id;
            iconFsm.Event("AGAIN");
            letters.Add(icon.spriteName);
        }
        // idJackpot 0, 1 and 2 give the icon sprites "p", "l" and "t".
        Assert.Equal(new[] { "p", "l", "t" }, letters);

        // What follows, in order: the bonus game, the free-spin screen, the free-spin summary, the next auto-spin.
        var spinner = Fsm("Spinner");
        spinner.Fsm.AddState("Idle");
        var freeScreen = Obj("FreeSpinScreen");
        freeScreen.SetActive(false);
        var check = Repeat(new IngameCheckSpinResult { spinTarget = new FsmEventTarget { target = FsmEventTarget.EventTarget.FSMComponent, fsmComponent = spinner }, spinEvent = Ev("SPIN"), freeSpinScreen = freeScreen });
        // A pending bonus round comes first: the sub-screen named in EventData is requested and
        // the gold-digging game is marked running.
        State.spinResult.bonusGameInfo = new BonusGameInfo("", 1, new ArrayList { 4 });
        check.Event("AGAIN");
        Assert.Equal(("BonusGame - Gold Digging", true), (HutongGames.PlayMaker.Fsm.EventData.StringData, GolddiggingActionBase.isRunning));
        Assert.Contains("MACHINE / Create Sub-Screen", counter.Fsm.ReceivedEvents);
        State.spinResult = new SpinResult { freeSpins = 10 };
        check.Event("AGAIN");
        // Free spins won open the free-spin screen.
        Assert.True(freeScreen.activeSelf);
        State.spinResult.freeSpins = 0;
        // No free spins won while Shared.Done is still 2 from earlier requests the free-spin
        // summary screen.
        check.Event("AGAIN");
        Assert.Equal("InGame - FreeSpinResult", HutongGames.PlayMaker.Fsm.EventData.StringData);
        Shared.Done = 0;
        State.isAutoSpin = true;
        // Nothing pending, no free spins done and auto-spin on: the next spin is sent.
        check.Event("AGAIN");
        Assert.Contains("SPIN", spinner.Fsm.ReceivedEvents);
        State.userInfo.chips = 10;
        spinner.Fsm.ReceivedEvents.Clear();
        check.Event("AGAIN");
        // Too few chips for the next auto-spin: the notice shows, no spin is sent, auto-spin turns
        // off and the FSM ends in Done.
        Assert.Equal(("Bạn không có đủ sao để quay. Hãy nạp thêm sao để chơi game.", "Done"), (Box.Text, check.ActiveStateName));
        Assert.DoesNotContain("SPIN", spinner.Fsm.ReceivedEvents);
        Assert.False(State.isAutoSpin);

        State.userInfo.chips = 50000;
        State.isAutoSpin = true;
        var check12 = Repeat(new IngameCheckSpinResult12 { spinTarget = new FsmEventTarget { target = FsmEventTarget.EventTarget.FSMComponent, fsmComponent = spinner }, spinEvent = Ev("SPIN12") });
        // The first pass already sends "SPIN12", since auto-spin is on with enough chips.
        Assert.Contains("SPIN12", spinner.Fsm.ReceivedEvents);
        State.spinResult.bonusGameInfo = new BonusGameInfo("", 5, new ArrayList { 4 });
        check12.Event("AGAIN");
        // The 15-line check requests its own bonus screen, with the "12 " prefix.
        Assert.Equal("12 BonusGame - Gold Digging", HutongGames.PlayMaker.Fsm.EventData.StringData);
        State.spinResult.bonusGameInfo = null;
        State.userInfo.chips = 10;
        check12.Event("AGAIN");
        // Too few chips turns auto-spin off here too.
        Assert.False(State.isAutoSpin);
    }

    [Fact]
    public void FreeSpinScreensCountAndClose()
    {
        State.spinResult.freeSpins = 10;
        State.isAutoSpin = true;
        var won = Label("Won");
        // The won count is shown, then "CLOSE" is sent after waitTime.
        var get = RunAction(new IngameGetFreespin { freeSpinText = won, waitTime = 0.5f, autoCloseEvent = Ev("CLOSE") });
        Assert.Equal("10", won.GetComponent<UILabel>().text);
        Assert.Contains("CLOSE", get.ReceivedEvents);

        State.userInfo.freeSpins = 7;
        var remain = Label("Remain");
        RunAction(new IngameFreespinsRemain { remainingText = remain });
        // The remaining count is wrapped in a colour tag in the label text.
        Assert.Equal("Bạn còn [A70C00]7[-] lượt quay miễn phí", remain.GetComponent<UILabel>().text);

        Shared.Done = 10;
        Shared.Earned = 12345;
        var summary = new IngameUpdateFreespinResult { freeCountText = Label("Count"), freeEarnedText = Label("Earned"), autoCloseEvent = Ev("CLOSE") };
        Assert.Contains("CLOSE", RunAction(summary).ReceivedEvents);
        // The earned chips use "." as the thousands separator: 12345 shows as "12.345".
        Assert.Equal(("10", "12.345"), (summary.freeCountText.Value.GetComponent<UILabel>().text, summary.freeEarnedText.Value.GetComponent<UILabel>().text));

        Assert.Contains("GO", RunAction(new IngameCloseFreespinResult { continueTarget = new FsmEventTarget(), continueEvent = Ev("GO") }).ReceivedEvents);
        // Closing the summary resets both free-spin counters to 0.
        Assert.Equal((0, 0), (Shared.Done, Shared.Earned));
    }

    [Fact]
    public void JackpotsLevelAndLoginGate()
    {
        State.roomId = 11;
        State.roomInfo[11].jackpot = 5000;
        var jackpot = Counter("Jackpot");
        RunAction(new IngameUpdateJackpotInfo { jackpot = new FsmOwnerDefault() }, jackpot.gameObject);
        Assert.Equal(5000L, jackpot.value);
        // The winner name "Demo" and amount 90000 come out in the message as "Demo" and "90.000",
        // along with the "showJackpot" animation.
        State.roomInfo[2] = new RoomInfo(1000, 7000, "Demo", 90000);
        var name = Obj("Name");
        name.SetActive(false);
        var info2 = new IngameUpdateJackpotInfo2 { jackpot = new FsmOwnerDefault(), roomId = 2, objName = name, anim = Obj("Anim").AddComponent<Animator>(), lbName = Widget<UILabel>("Winner") };
        RunAction(info2, Counter("Jackpot2").gameObject);
        Assert.Equal(("Chúc mừng [b]Demo[/b]\nthắng hũ [b]90.000[/b]", "showJackpot"), (info2.lbName.text, info2.anim.state));
        // With an empty name and 0, the 15-line info hides the winner ("hideJackpot") but shows
        // the pot with 3000.
        State.roomInfo[12] = new RoomInfo(0, 3000, "", 0);
        var info12 = new IngameUpdateJackpotInfo12 { objJackpot = Obj("Pot"), jackpotLabel = Counter("Jackpot12"), roomId = 12, objName = Obj("Name12"), anim = Obj("Anim12").AddComponent<Animator>(), lbName = Widget<UILabel>("Winner12"), lbJackpotWin = Widget<UILabel>("Won12") };
        info12.objJackpot.SetActive(false);
        RunAction(info12);
        Assert.Equal((3000L, "hideJackpot", true), (info12.jackpotLabel.value, info12.anim.state, info12.objJackpot.activeSelf));

        State.roomId = 2;
        State.userInfo.level = 5;
        State.userInfo.currentPoint = 50;
        State.userInfo.requiredPoint = 200;
        State.userInfo.reward = "100000";
        // The progress width is currentPoint / requiredPoint * maxProgressValue, truncated: 50 /
        // 200 * 223 = 55.75, so 55.
        var level = new IngameUpdateLevel { levelObject = Obj("Level"), levelText = Label("LevelText"), levelProgress = Widget<UISprite>("Bar").gameObject, maxProgressValue = 223 };
        var levelFsm = Repeat(level);
        // The level label reads level 5, and the level-up screen is requested through EventData
        // and "MACHINE / Create Screen".
        Assert.Equal(("Cấp 5", 55, "InGame - LevelUp"), (level.levelText.Value.GetComponent<UILabel>().text, level.levelProgress.Value.GetComponent<UISprite>().width, HutongGames.PlayMaker.Fsm.EventData.StringData));
        Assert.Contains("MACHINE / Create Screen", levelFsm.ReceivedEvents);
        State.roomId = 0;
        // In room 0 the level display is hidden.
        levelFsm.Event("AGAIN");
        Assert.False(level.levelObject.Value.activeSelf);

        var callback = Fsm("Callback");
        callback.Fsm.AddState("Wait");
        State.isLoggedIn = false;
        var gate = Repeat(new IngameCheckLogin { callbackFsm = callback.gameObject, loggedInEvent = Ev("IN") });
        // Logged out, the gate asks in the message box and does not send "IN".
        Assert.Equal("Bạn chưa đăng nhập vào game. Đăng nhập bây giờ?", Box.Text);
        Assert.DoesNotContain("IN", gate.ReceivedEvents);
        State.isLoggedIn = true;
        gate.Event("AGAIN");
        // Once logged in, running the gate again sends "IN".
        Assert.Contains("IN", gate.ReceivedEvents);
        RunAction(new IngameRequestLogin());
        // Requesting login turns the auto-login setting on.
        Assert.Equal(1, PlayerPrefs.GetInt("settings/autoLogin"));
        Assert.Equal("Done", RunAction(new IngameBackToLobby()).ActiveStateName);
    }

    [Fact]
    public void PayTablePicturesAndSpinHistory()
    {
        NewPlayer();
        // Settings are fetched before the bonus table, which then loads every texture, with the
        // last request for paytable301.
        RunAction(new WSGetSettings { finishEvent = Ev("DONE"), callbackFsm = Fsm("Caller").gameObject });
        var table = new WWWBonusTable { errorString = new FsmString(), progress = new FsmFloat(), isDone = Ev("DONE"), isError = Ev("ERROR") };
        Assert.Contains("DONE", RunAction(table).ReceivedEvents);
        Assert.All(State.BonusTextures, t => Assert.NotNull(t));
        Assert.EndsWith("/Content/images/paytable301.png", WWW.requested.Last());

        var background = Widget<UITexture>("PayTable");
        State.roomId = 2;
        // Room 2 shows BonusTextures[1], room 0 (3Q) shows [5] and room 8 (TDK) shows [7].
        Assert.Contains("SHOWN", RunAction(new PaytableInitScreen { Background = background, isDone = Ev("SHOWN"), isFail = Ev("FAIL") }).ReceivedEvents);
        Assert.Same(State.BonusTextures[1], background.mainTexture);
        State.roomId = 0;
        RunAction(new PaytableInitScreen3Q { Background = background, isDone = Ev("SHOWN"), isFail = Ev("FAIL") });
        Assert.Same(State.BonusTextures[5], background.mainTexture);
        State.roomId = 8;
        RunAction(new TDK.PlayMaker.PaytableInitScreenTDK { Background = background, isDone = Ev("SHOWN"), isFail = Ev("FAIL") });
        Assert.Same(State.BonusTextures[7], background.mainTexture);
        State.roomId = 11;
        // With its texture cleared, room 11's pay table fails and sends "FAIL".
        State.BonusTextures[10] = null;
        Assert.Contains("FAIL", RunAction(new PaytableInitScreen12 { Background = background, isDone = Ev("SHOWN"), isFail = Ev("FAIL") }).ReceivedEvents);
        // The pay-table config request does not end in "FAILED", and its URL carries a query
        // string.
        Assert.DoesNotContain("FAILED", RunAction(new WSGetPayTable { finishEvent = Ev("FAILED") }).ReceivedEvents);
        Assert.Contains("/Content/payTableConfig.xml?", WWW.requested.Last());

        Join(1);
        // Twelve spins give more than one page of ten history rows.
        for (int i = 0; i < 12; i++) Spin();
        var rows = Enumerable.Range(0, 10).Select(i =>
        {
            var row = Label("Row " + i);
            // Each row holds the four cell labels that the history action fills by name.
            foreach (var cell in new[] { "2 Phong", "3 SaoDat", "4 KetQua", "5 GiaiThuong" }) Label(cell, row);
            return (FsmGameObject)row;
        }).ToArray();
        RunAction(new SpinhistoryInitScreen { rowTexts = rows });
        var history = new WSGetSpinHistory { rowTexts = rows, pageText = Label("Page"), errorFsm = ErrorFsm() };
        var pages = Repeat(history);
        string Cell(int row, string name) => rows[row].Value.transform.Find(name).GetComponent<UILabel>().text;
        // Page 1 shows the newest ten. Row 9 holds a room name and the 2000 stake.
        Assert.Equal(("1", "Nông dân", "2000"), (history.pageText.Value.GetComponent<UILabel>().text, Cell(9, "2 Phong"), Cell(9, "3 SaoDat")));
        // IntData 1 moves to the next page. Page 2 holds the 12 - 10 = 2 oldest spins, so row 1 is
        // filled and row 2 is empty.
        HutongGames.PlayMaker.Fsm.EventData.IntData = 1;
        pages.Event("AGAIN");
        Player.Run(3);
        Assert.Equal(("2", "Nông dân", ""), (history.pageText.Value.GetComponent<UILabel>().text, Cell(1, "2 Phong"), Cell(2, "2 Phong")));

        // A rejected token on a history request shows the invalid-session message.
        State.userInfo.token = "expired";
        pages.Event("AGAIN");
        Player.Run(3);
        Assert.Equal("Phiên đăng nhập không hợp lệ, bạn hãy đăng nhập lại", Box.Text);
    }
}
