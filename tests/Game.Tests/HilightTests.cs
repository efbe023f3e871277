/*
 * Exercises the in-game line-highlight, win-effect and win-animation actions on PlayMaker FSMs
 * that each test assembles by hand and that Player advances frame by frame. The Reels and
 * LineScreen builders create the objects the actions look up by name. Each test then fills the
 * shared GameState spinResult with a server-shaped result and steps the FSMs with Player.Run,
 * Player.RunUntil or direct fsm.Event calls. The assertions read back the VectorLine list the
 * highlight actions share, which objects are active, the win-label texts and each FSM's
 * ReceivedEvents.
 */
using System.Collections;
using static HutongGames.PlayMaker.Fsm;
using HutongGames.PlayMaker;
using UnityEngine;
using Vectrosity;
using Xunit;

namespace Game.Tests;

/// <summary>
/// Deriving from Host means the Host constructor runs before each test: it clears Player and
/// PlayerPrefs and drops the GameState singleton, so room, bet and spin-result values set in one
/// test do not reach the next.
/// </summary>
public class HilightTests : Host
{
    /// <summary>Reads the highlight lines that the actions share.</summary>
    class Lines : IngameHilightBase { public static List<VectorLine> All => hilightLines; }

    /// <summary>
    /// Exposes IngameDrawHilight's own lines list, which is separate from the shared hilightLines,
    /// so the last part of the 20-line test can check that action's lines on their own.
    /// </summary>
    class Draw : IngameDrawHilight { public List<VectorLine> Lines => lines; }

    /// <summary>Reels "1".."5" of "Slot 0".."Slot 3" (icon, bg-hilight); returns the 15 shown cells (row × 5 + reel),
    /// each with a cell FSM that takes "SLOT / Hilight" and "SLOT / Stop Hilight".</summary>
    static GameObject[] Reels(GameObject reels, Func<FsmStateAction> hilight, Func<FsmStateAction> stop)
    {
        // Only rows 1..3 of each reel go into the array, which gives 3 × 5 = 15 entries. Row 0 is
        // built as a sibling but is never returned.
        var cells = new GameObject[15];
        // Reel objects are named "1".."5", but the cell index uses reel - 1, so reel 1 fills
        // columns 0, 5 and 10 of the array.
        for (int reel = 1; reel <= 5; reel++)
        {
            var column = Obj(reel.ToString(), reels);
            for (int row = 0; row <= 3; row++)
            {
                var slot = Widget<UISprite>("Slot " + row, column).gameObject;
                Widget<UISprite>("icon", slot);
                var bg = Widget<UISprite>("bg-hilight", slot).gameObject;
                // bg-hilight starts hidden, so a later activeSelf of true shows that a highlight
                // action switched it on.
                bg.SetActive(false);
                bg.AddComponent<UISpriteAnimation>();
                bg.AddComponent<IconFrame>();
                slot.AddComponent<Animation>();
                // Row 0 is not one of the shown cells, so it gets no FSM and no array slot.
                if (row == 0) continue;
                var fsm = Fsm(owner: slot).Fsm;
                fsm.AddState("Idle");
                fsm.AddState("Stop", stop());
                fsm.AddGlobalTransition("SLOT / Stop Hilight", "Stop");
                // With a null hilight factory (the 20-line test) the cell has no Hilight state or
                // transition, and only "SLOT / Stop Hilight" changes its state. Arrival of "SLOT /
                // Hilight" is still visible through ReceivedEvents.
                if (hilight != null) fsm.AddState("Hilight", hilight());
                if (hilight != null) fsm.AddGlobalTransition("SLOT / Hilight", "Hilight");
                // Row-major index: row 2, reel 3 gives (2 - 1) × 5 + 3 - 1 = 7, so pay-line cell
                // numbers in the tests map straight into this array.
                cells[(row - 1) * 5 + reel - 1] = slot;
            }
        }
        return cells;
    }

    /// <summary>The highlight screen's "Line 1".."Line n" cell groups (hidden) and the win labels.</summary>
    static GameObject[] LineScreen(GameObject screen, int n, out GameObject[] wins)
    {
        // Each "Win i" object is created at the root with a UILabel child named "Label". Hidden
        // receives the parent, so wins[i] is the object the actions toggle and its text is read
        // with GetComponentInChildren.
        wins = Enumerable.Range(1, n).Select(i => Hidden(Widget<UILabel>("Label", Obj("Win " + i)).transform.parent.gameObject)).ToArray();
        return Enumerable.Range(1, n).Select(i => Hidden(Obj("Line " + i, screen))).ToArray();
    }

    /// <summary>
    /// Deactivates and returns the same object, so it can wrap a creation expression inline.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Indices whose flag is true, in order: {false, true, false, true} gives {1, 3}. Comparing
    /// index arrays makes a failure show exactly which lines or groups were lit.
    /// </summary>
    static int[] Lit(IEnumerable<bool> shown) => shown.Select((on, i) => on ? i : -1).Where(i => i >= 0).ToArray();

    /// <summary>
    /// Hands back the RenderTexture through out so tests can check by identity that it became
    /// VectorLine.cameraRenderTexture.
    /// </summary>
    static FsmTexture Texture(out RenderTexture rt) => new FsmTexture { Value = rt = new RenderTexture() };

    /// <summary>A prize-table row of the given prize type (a normal one that pays).</summary>
    static int Prize(int type) => Array.FindIndex(PRIZE_MAP.PRIZE_MAPS, r => r[2] == type && (type != 0 || r[3] > 0));

    /// <summary>
    /// Same search as Prize, but over PRIZE_MAPS_THAPNHI, the table the 15-line machine's
    /// expectations read.
    /// </summary>
    static int Prize12(int type) => Array.FindIndex(PRIZE_MAP.PRIZE_MAPS_THAPNHI, r => r[2] == type && (type != 0 || r[3] > 0));

    [Fact]
    public void WithoutWinningLinesTheCycleSkips()
    {
        var screen = Obj("Hilight");
        var groups = LineScreen(screen, 20, out var wins);
        var fsm = Fsm(owner: screen).Fsm;
        // Reset, Init, All, Clear and Done are chained on FINISHED, so the whole cycle can finish
        // without any outside event.
        fsm.AddState("Reset", new IngameResetHilight()).AddTransition(FINISHED, "Init");
        fsm.AddState("Init", new IngameInitHilight { lineMaterial = new FsmMaterial(), renderTexture = Texture(out _), lineColors = new Color[20] })
            .AddTransition(FINISHED, "All");
        fsm.AddState("All", new IngameHilightAll { hilight = true, successEvent = Ev("LIT"), lineWins = wins })
            .AddTransition(FINISHED, "Clear");
        fsm.AddState("Clear", new IngameClearHilight()).AddTransition(FINISHED, "Done");
        fsm.AddState("Done");
        // A null payLines means no winning lines. All must then finish without sending
        // successEvent "LIT".
        State.spinResult.payLines = null;
        // Group 0 is switched on by hand; the final assertion shows that nothing on this no-win
        // path hid it.
        groups[0].SetActive(true);
        // A single frame is enough for the chain to reach Done.
        Player.Run(1);

        Assert.Equal("Done", fsm.ActiveStateName);
        Assert.DoesNotContain("LIT", fsm.ReceivedEvents);
        Assert.True(groups[0].activeSelf);
        // Every shared line ends with drawCount 2, so the lines are still redrawn on the no-win
        // path.
        Assert.All(Lines.All, l => Assert.Equal(2, l.drawCount));
    }

    [Fact]
    public void TwentyLineRoomCyclesItsWinningLines()
    {
        // Room 1 with bet 100 is the paid 20-line room. Later in the test the room switches to 0
        // (free play) to cover the label fallback.
        State.roomId = 1;
        State.roomInfo[1].bet = 100;
        var reels = Obj("Reels");
        var cells = Reels(reels, null, () => new IngameStopHilight());
        var atlas = Obj("Atlas").AddComponent<UIAtlas>().gameObject;
        // IngameInitRoom receives the 15 cells and two atlas entries and runs on the reels object
        // before any highlight state.
        RunAction(new IngameInitRoom { slots = cells.Select(c => (FsmGameObject)c).ToArray(), roomAtlases = new FsmGameObject[] { atlas, atlas }, slotsBackground = Widget<UITexture>("Bg").gameObject }, reels);

        var screen = Obj("Hilight");
        var groups = LineScreen(screen, 20, out var wins);
        var material = new Material();
        // Line i gets red i / 20, so each line's colour is distinct; colors[19] is (0.95, 0, 1,
        // 1).
        var colors = Enumerable.Range(0, 20).Select(i => new Color(i / 20f, 0, 1, 1)).ToArray();
        var fsm = Fsm(owner: screen).Fsm;
        fsm.AddState("Reset", new IngameResetHilight()).AddTransition(FINISHED, "Init");
        fsm.AddState("Init", new IngameInitHilight { lineMaterial = new FsmMaterial { Value = material }, renderTexture = Texture(out var rt), lineColors = colors })
            .AddTransition(FINISHED, "All");
        fsm.AddState("All", new IngameHilightAll { hilight = true, lineWins = wins }).AddTransition(FINISHED, "Shown");
        fsm.AddState("Off", new IngameHilightAll { hilight = false, lineWins = wins }).AddTransition(FINISHED, "Shown");
        fsm.AddState("Line", new IngameHilightLine { finishEvent = Ev("LINES DONE"), lineWins = wins })
            .AddTransition(FINISHED, "Shown").AddTransition("LINES DONE", "Clear");
        fsm.AddState("Clear", new IngameClearHilight()).AddTransition(FINISHED, "Shown");
        fsm.AddState("Shown");
        // Global events let the test jump straight to Off, Line or Clear from any state.
        fsm.AddGlobalTransition("OFF", "Off").AddGlobalTransition("NEXT", "Line").AddGlobalTransition("CLEAR", "Clear");

        // The server's result: lines 1 and 3 won; pays holds each line's prize, payHilines its text.
        var sr = State.spinResult;
        // One three-value list per reel, five reels in all.
        sr.slots = new ArrayList { new ArrayList { 3, 1, 5 }, new ArrayList { 2, 1, 5 }, new ArrayList { 4, 1, 5 }, new ArrayList { 3, 6, 7 }, new ArrayList { 6, 2, 2 } };
        sr.AddPayLine(1, new ArrayList { 5, 6, 7 });
        sr.AddPayLine(3, new ArrayList { 0, 1, 2, 3 });
        sr.pays = Enumerable.Repeat(-1, 20).ToArray();
        sr.pays[0] = Prize(0);
        sr.pays[2] = Prize(3);
        sr.payHilines = Enumerable.Repeat("", 20).ToArray();
        sr.payHilines[0] = "500";
        sr.payHilines[2] = "Quay miễn phí";
        Player.Run(1);

        var lines = Lines.All;
        Assert.Equal(new[] { new Vector2(16, 276), new Vector2(994, 276) }, lines[0].points);
        Assert.Equal((colors[19], material, 50f, Joins.Weld, 20), (lines[19].color, lines[19].material, lines[19].width, lines[19].joins, lines[19].depth));
        Assert.Equal((rt, new Color(1, 1, 1, 0)), (VectorLine.cameraRenderTexture, VectorLine.cameraClearColor));
        // After All with hilight true, only the winning lines (indices 0 and 2) and their cell
        // groups are shown.
        Assert.Equal(new[] { 0, 2 }, Lit(lines.Select(l => l.active)));
        Assert.Equal(new[] { 0, 2 }, Lit(groups.Select(g => g.activeSelf)));
        Assert.All(lines, l => Assert.Equal(1, l.drawCount));

        // OFF hides everything through IngameHilightAll with hilight false. The first NEXT then
        // shows only the first winning line.
        fsm.Event("OFF");
        fsm.Event("NEXT");
        Assert.Equal(new[] { 0 }, Lit(lines.Select(l => l.active)));
        Assert.Equal(new[] { 0 }, Lit(wins.Select(w => w.activeSelf)));
        Assert.Equal("500", wins[0].GetComponentInChildren<UILabel>().text);
        Assert.All(new[] { 5, 6, 7 }, c => Assert.Contains("SLOT / Hilight", cells[c].GetComponent<PlayMakerFSM>().Fsm.ReceivedEvents));
        fsm.Event("NEXT");
        Assert.Equal(new[] { 2 }, Lit(groups.Select(g => g.activeSelf)));
        Assert.Equal("Quay miễn phí", wins[2].GetComponentInChildren<UILabel>().text);
        // A third NEXT passes the last winning line: all lines go inactive and finishEvent "LINES
        // DONE" is sent, which leads through Clear to Shown.
        fsm.Event("NEXT");
        Assert.Empty(Lit(lines.Select(l => l.active)));
        Assert.Contains("LINES DONE", fsm.ReceivedEvents);

        // In free play there is no server text: the label comes from the prize table; CLEAR stops the line's cells.
        State.roomId = 0;
        State.roomInfo[0].bet = 10000;
        sr.payHilines = null;
        // NEXT after the cycle ended starts again at index 0. With payHilines null, the label is
        // PRIZE_MAPS[pays[0]][3] × bet 10000, formatted by FormatLong.
        fsm.Event("NEXT");
        Assert.Equal(GameState.FormatLong(PRIZE_MAP.PRIZE_MAPS[sr.pays[0]][3] * 10000L), wins[0].GetComponentInChildren<UILabel>().text);
        var icon = cells[6].transform.Find("icon");
        cells[6].transform.Find("bg-hilight").gameObject.SetActive(true);
        fsm.Event("CLEAR");
        Assert.Empty(Lit(groups.Select(g => g.activeSelf)));
        Assert.False(cells[6].transform.Find("bg-hilight").gameObject.activeSelf);
        // Besides hiding bg-hilight, clearing resets the cell icon to zero rotation and 0.95
        // scale.
        Assert.Equal((Quaternion.Euler(Vector3.zero), Vector3.one * 0.95f), (icon.localRotation, icon.localScale));

        // Each of the 20 lines gets its own FsmMaterial, plus a second RenderTexture, to show that
        // this action rebinds the camera texture.
        var draw = new Draw { lineMaterials = Enumerable.Range(0, 20).Select(_ => new FsmMaterial { Value = material }).ToArray(), renderTexture = Texture(out var rt2) };
        RunAction(draw, screen);
        // Only the last of the action's own lines (index 19) is active.
        Assert.Equal(new[] { 19 }, Lit(draw.Lines.Select(l => l.active)));
        // Every line of this action is drawn once at width 46 with one shared colour, unlike the
        // shared lines above, which use width 50 and per-line colours.
        Assert.All(draw.Lines, l => Assert.Equal((1, 46f, new Color(0.7058824f, 0, 1, 1)), (l.drawCount, l.width, l.color)));
        Assert.Same(rt2, VectorLine.cameraRenderTexture);
    }

    [Fact]
    public void FifteenLineRoomLightsCellsLineByLine()
    {
        State.roomId = 0;
        State.roomInfo[0].bet = 10000;
        var reels = Obj("Reels");
        // The cells of this machine get IngameHilight12 and IngameStopHilight12 states.
        var cells = Reels(reels, () => new IngameHilight12(), () => new IngameStopHilight12());
        // Cell 5's IconFrame is switched off. After the first NEXT, cell 5 plays the
        // "SlotHilight12" animation clip while cell 6, whose IconFrame stays on, plays its
        // UISpriteAnimation.
        cells[5].transform.Find("bg-hilight").GetComponent<IconFrame>().enabled = false;
        RunAction(new IngameInitRoom12 { slots = cells.Select(c => (FsmGameObject)c).ToArray() }, reels);

        var screen = Obj("Hilight");
        var groups = LineScreen(screen, 15, out var wins);
        var fsm = Fsm(owner: screen).Fsm;
        fsm.AddState("Reset", new IngameResetHilight()).AddTransition(FINISHED, "Init");
        // Init leads straight to Shown; this machine has no All state, so lines appear only one at
        // a time through NEXT.
        fsm.AddState("Init", new IngameInitHilight12 { lineMaterial = new FsmMaterial(), renderTexture = Texture(out _), lineColors = new Color[15] })
            .AddTransition(FINISHED, "Shown");
        fsm.AddState("Line", new IngameHilightLine12 { finishEvent = Ev("LINES DONE"), lineWins = wins }).AddTransition(FINISHED, "Shown");
        fsm.AddState("Shown");
        fsm.AddGlobalTransition("NEXT", "Line");

        // A free-play result of the 15-line machine (no server text): a fireworks line and a paying line.
        var sr = State.spinResult;
        sr.slots = new ArrayList { new ArrayList { 9, 4, 4 }, new ArrayList { 4, 4, 10 }, new ArrayList { 11, 4, 2 }, new ArrayList { 8, 6, 7 }, new ArrayList { 12, 5, 6 } };
        sr.AddPayLine(2, new ArrayList { 5, 6, 7 });
        sr.AddPayLine(4, new ArrayList { 0, 6, 12 });
        sr.pays = Enumerable.Repeat(-1, 15).ToArray();
        sr.pays[1] = Prize12(5);
        sr.pays[3] = Prize12(0);
        Player.Run(1);

        var lines = Lines.All;
        Assert.Equal(15, lines.Count);
        // lines[14] is the last of the 15 lines: continuous, width 50, depth 15.
        Assert.Equal((LineType.Continuous, 50f, 15), (lines[14].lineType, lines[14].width, lines[14].depth));
        Assert.Equal(new Vector2(938, 39), lines[14].points[6]);
        fsm.Event("NEXT");
        Assert.Equal(new[] { 1 }, Lit(lines.Select(l => l.active)));
        Assert.Equal("Pháo Hoa", wins[1].GetComponentInChildren<UILabel>().text);
        Assert.True(cells[5].transform.Find("bg-hilight").gameObject.activeSelf && cells[5].GetComponent<Animation>()["SlotHilight12"].enabled);
        var frames = cells[6].transform.Find("bg-hilight").GetComponent<UISpriteAnimation>();
        Assert.True(frames.gameObject.activeSelf && frames.isPlaying && frames.enabled);

        fsm.Event("NEXT");
        Assert.Equal(new[] { 3 }, Lit(groups.Select(g => g.activeSelf)));
        Assert.Equal(new[] { 3 }, Lit(wins.Select(w => w.activeSelf)));
        // Free play has no server text, so the amount is PRIZE_MAPS_THAPNHI[pays[3]][3] × bet
        // 10000.
        Assert.Equal(GameState.FormatLong(PRIZE_MAP.PRIZE_MAPS_THAPNHI[sr.pays[3]][3] * 10000L), wins[3].GetComponentInChildren<UILabel>().text);
        var stopped = cells[7].transform.Find("bg-hilight");
        Assert.False(stopped.gameObject.activeSelf || stopped.GetComponent<UISpriteAnimation>().enabled);
        Assert.True(frames.gameObject.activeSelf);
        // A third NEXT ends the cycle, and only then does cell 6's bg-hilight go off.
        fsm.Event("NEXT");
        Assert.Contains("LINES DONE", fsm.ReceivedEvents);
        Assert.Empty(Lit(lines.Select(l => l.active)));
        Assert.False(frames.gameObject.activeSelf);
    }

    /// <summary>
    /// Idle is the resting state. "BIG WIN" and "JACKPOT" enter Play from anywhere, and "EFFECT
    /// DONE" returns to Idle. One frame is run so the FSM has started before the first request.
    /// </summary>
    static PlayMakerFSM EffectsFsm(GameObject owner, FsmStateAction play)
    {
        var fsm = Fsm(owner: owner);
        fsm.Fsm.AddState("Idle");
        fsm.Fsm.AddState("Play", play).AddTransition("EFFECT DONE", "Idle");
        fsm.Fsm.AddGlobalTransition("BIG WIN", "Play").AddGlobalTransition("JACKPOT", "Play");
        Player.Run(1);
        return fsm;
    }

    /// <summary>
    /// Each call makes a new clip, so Assert.Same can tell which of the win, big-win or jackpot
    /// clips was played last.
    /// </summary>
    static FsmObject Clip() => new FsmObject { Value = new AudioClip() };

    [Fact]
    public void WinEffectsFollowTheSpinResult()
    {
        State.roomId = 1;
        State.roomInfo[1].bet = 100;
        var fx = Obj("Effects");
        var anim = fx.AddComponent<Animation>();
        var effect = Obj("Effect");
        effect.SetActive(false);
        var play = new IngamePlayEffect
        {
            gameObject = new FsmOwnerDefault(), Effect = effect, winAnimation = "win", bigWinAnimation = "bigwin",
            jackpotAnimation = "jackpot", winClip = Clip(), bigWinClip = Clip(), jackpotClip = Clip(),
            effectEvent = Ev("EFFECT DONE"), waitTime = 2f,
        };
        var fsm = EffectsFsm(fx, play);
        // Builds a fresh request action aimed directly at the effects FSM component each time it
        // is run.
        IngameRequestEffect Request() => new IngameRequestEffect
        {
            effectTarget = new FsmEventTarget { target = FsmEventTarget.EventTarget.FSMComponent, fsmComponent = fsm },
            bigWinEvent = Ev("BIG WIN"), winJackpotEvent = Ev("JACKPOT"),
        };

        // A big win in auto-spin holds for waitTime (2 s) though its clip lasts 1 s.
        State.isAutoSpin = true;
        // 8000 chips triggers "BIG WIN", while 7999 later in the test requests nothing, so with
        // bet 100 in room 1 the big-win threshold sits at 8000.
        State.spinResult.winChips = 8000;
        RunAction(Request());
        Assert.Equal("Play", fsm.Fsm.ActiveStateName);
        Assert.True(anim["bigwin"].enabled && effect.activeSelf);
        Assert.Same(play.bigWinClip.Value, AudioSource.played.Last());
        int start = Player.frameCount;
        Player.RunUntil(() => fsm.Fsm.ActiveStateName == "Idle", 600);
        // The FSM holds about 120 frames, which matches the 2 s waitTime at roughly 60 frames per
        // second given the 1 s clip; the range allows a couple of frames of slack.
        Assert.InRange(Player.frameCount - start, 118, 122);

        // A jackpot outside auto-spin ends with its clip; an ordinary win requests nothing.
        State.isAutoSpin = false;
        State.spinResult.isWinJackpot = true;
        State.spinResult.winChips = 0;
        RunAction(Request());
        // Starting the jackpot animation leaves the earlier big-win animation disabled.
        Assert.True(anim["jackpot"].enabled && !anim["bigwin"].enabled);
        Assert.Same(play.jackpotClip.Value, AudioSource.played.Last());
        start = Player.frameCount;
        Player.RunUntil(() => fsm.Fsm.ActiveStateName == "Idle", 600);
        // About 60 frames: the 1 s jackpot clip, with no auto-spin hold.
        Assert.InRange(Player.frameCount - start, 58, 62);
        State.spinResult.isWinJackpot = false;
        State.spinResult.winChips = 7999;
        RunAction(Request());
        // FINISHED is filtered out. The final 7999-chip request adds no event, so only the two
        // earlier effects appear, in order.
        Assert.Equal(new[] { "BIG WIN", "EFFECT DONE", "JACKPOT", "EFFECT DONE" }, fsm.Fsm.ReceivedEvents.Where(e => e != "FINISHED"));

        var sprite = Widget<UISprite>("Win");
        var frames = new IngamePlayWinAnimation { animSprite = sprite, finishEvent = Ev("WIN DONE") };
        var seen = new List<string>();
        var owner = Fsm("Win").Fsm;
        owner.AddState("Anim", frames);
        // A sprite name is recorded only when it differs from the last one seen, so each frame
        // name appears once.
        Player.RunUntil(() => { if (seen.LastOrDefault() != sprite.spriteName) seen.Add(sprite.spriteName); return frames.Finished; }, 600);
        // The animation steps through "win-1".."win-54" and ends by setting an empty sprite name.
        Assert.Equal(Enumerable.Range(1, 54).Select(i => "win-" + i).Append(""), seen);
        Assert.Contains("WIN DONE", owner.ReceivedEvents);

        var particles = Obj("Particles").AddComponent<ParticleSystem>();
        foreach (bool digging in new[] { true, false })
        {
            GolddiggingActionBase.isRunning = digging;
            Fsm().Fsm.AddState("Effect", new IngamePlayWinEffect { particle = particles });
            Player.Run(1);
        }
        // After one run with isRunning true and one with it false, the particle system has played
        // exactly once.
        Assert.Equal(1, particles.plays);
    }

    [Fact]
    public void FifteenLineJackpotNamesItsPotAndLingers()
    {
        // Room 11 is a 15-line room, the one whose effects use IngamePlayEffect12.
        State.roomId = 11;
        State.roomInfo[11].bet = 100;
        var fx = Obj("Effects");
        var anim = fx.AddComponent<Animation>();
        var text = Widget<UISprite>("Jackpot Text");
        var play = new IngamePlayEffect12
        {
            gameObject = new FsmOwnerDefault(), Effect = Obj("Effect"), winAnimation = "win", bigWinAnimation = "bigwin",
            jackpotAnimation = "jackpot", winClip = Clip(), bigWinClip = Clip(), jackpotClip = Clip(), bonusGameClip = Clip(),
            textJackpots = text, effectEvent = Ev("EFFECT DONE"), waitTime = 2f, waitTimeExtend = 0.5f,
        };
        var fsm = EffectsFsm(fx, play);
        State.spinResult.isWinJackpot = true;
        // idJackpot selects which pot the text sprite names; the test checks the resulting sprite
        // name below.
        State.spinResult.idJackpot = 1;

        // Outside auto-spin the jackpot waits waitTimeExtend (0.5 s) after its 1 s clip.
        fsm.Fsm.Event("JACKPOT");
        Assert.Equal("l", text.spriteName);
        Assert.Contains("SOUND / Stop Main Sound", fsm.Fsm.ReceivedEvents);
        Assert.Same(play.jackpotClip.Value, AudioSource.played.Last());
        Assert.True(anim["jackpot"].enabled);
        int start = Player.frameCount;
        Player.RunUntil(() => fsm.Fsm.ActiveStateName == "Idle", 600);
        // Roughly 90 frames: the 1 s jackpot clip plus the 0.5 s waitTimeExtend, at about 60
        // frames per second.
        Assert.InRange(Player.frameCount - start, 88, 93);
    }
}
