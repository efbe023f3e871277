using System.Collections;
using static HutongGames.PlayMaker.Fsm;
using HutongGames.PlayMaker;
using UnityEngine;
using Vectrosity;
using Xunit;

namespace Game.Tests;

public class HilightTests : Host
{
    /// <summary>Reads the highlight lines that the actions share.</summary>
    class Lines : IngameHilightBase { public static List<VectorLine> All => hilightLines; }

    class Draw : IngameDrawHilight { public List<VectorLine> Lines => lines; }

    /// <summary>Reels "1".."5" of "Slot 0".."Slot 3" (icon, bg-hilight); returns the 15 shown cells (row × 5 + reel),
    /// each with a cell FSM that takes "SLOT / Hilight" and "SLOT / Stop Hilight".</summary>
    static GameObject[] Reels(GameObject reels, Func<FsmStateAction> hilight, Func<FsmStateAction> stop)
    {
        var cells = new GameObject[15];
        for (int reel = 1; reel <= 5; reel++)
        {
            var column = Obj(reel.ToString(), reels);
            for (int row = 0; row <= 3; row++)
            {
                var slot = Widget<UISprite>("Slot " + row, column).gameObject;
                Widget<UISprite>("icon", slot);
                var bg = Widget<UISprite>("bg-hilight", slot).gameObject;
                bg.SetActive(false);
                bg.AddComponent<UISpriteAnimation>();
                bg.AddComponent<IconFrame>();
                slot.AddComponent<Animation>();
                if (row == 0) continue;
                var fsm = Fsm(owner: slot).Fsm;
                fsm.AddState("Idle");
                fsm.AddState("Stop", stop());
                fsm.AddGlobalTransition("SLOT / Stop Hilight", "Stop");
                if (hilight != null) fsm.AddState("Hilight", hilight());
                if (hilight != null) fsm.AddGlobalTransition("SLOT / Hilight", "Hilight");
                cells[(row - 1) * 5 + reel - 1] = slot;
            }
        }
        return cells;
    }

    /// <summary>The highlight screen's "Line 1".."Line n" cell groups (hidden) and the win labels.</summary>
    static GameObject[] LineScreen(GameObject screen, int n, out GameObject[] wins)
    {
        wins = Enumerable.Range(1, n).Select(i => Hidden(Widget<UILabel>("Label", Obj("Win " + i)).transform.parent.gameObject)).ToArray();
        return Enumerable.Range(1, n).Select(i => Hidden(Obj("Line " + i, screen))).ToArray();
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static int[] Lit(IEnumerable<bool> shown) => shown.Select((on, i) => on ? i : -1).Where(i => i >= 0).ToArray();

    static FsmTexture Texture(out RenderTexture rt) => new FsmTexture { Value = rt = new RenderTexture() };

    [Fact]
    public void WithoutWinningLinesTheCycleSkips()
    {
        var screen = Obj("Hilight");
        var groups = LineScreen(screen, 20, out var wins);
        var fsm = Fsm(owner: screen).Fsm;
        fsm.AddState("Reset", new IngameResetHilight()).AddTransition(FINISHED, "Init");
        fsm.AddState("Init", new IngameInitHilight { lineMaterial = new FsmMaterial(), renderTexture = Texture(out _), lineColors = new Color[20] })
            .AddTransition(FINISHED, "All");
        fsm.AddState("All", new IngameHilightAll { hilight = true, successEvent = Ev("LIT"), lineWins = wins })
            .AddTransition(FINISHED, "Clear");
        fsm.AddState("Clear", new IngameClearHilight()).AddTransition(FINISHED, "Done");
        fsm.AddState("Done");
        State.spinResult.payLines = null;
        groups[0].SetActive(true);
        Player.Run(1);

        Assert.Equal("Done", fsm.ActiveStateName);
        Assert.DoesNotContain("LIT", fsm.ReceivedEvents);
        Assert.True(groups[0].activeSelf);
        Assert.All(Lines.All, l => Assert.Equal(2, l.drawCount));
    }

    static PlayMakerFSM EffectsFsm(GameObject owner, FsmStateAction play)
    {
        var fsm = Fsm(owner: owner);
        fsm.Fsm.AddState("Idle");
        fsm.Fsm.AddState("Play", play).AddTransition("EFFECT DONE", "Idle");
        fsm.Fsm.AddGlobalTransition("BIG WIN", "Play").AddGlobalTransition("JACKPOT", "Play");
        Player.Run(1);
        return fsm;
    }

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
        IngameRequestEffect Request() => new IngameRequestEffect
        {
            effectTarget = new FsmEventTarget { target = FsmEventTarget.EventTarget.FSMComponent, fsmComponent = fsm },
            bigWinEvent = Ev("BIG WIN"), winJackpotEvent = Ev("JACKPOT"),
        };

        // A big win in auto-spin holds for waitTime (2 s) though its clip lasts 1 s.
        State.isAutoSpin = true;
        State.spinResult.winChips = 8000;
        RunAction(Request());
        Assert.Equal("Play", fsm.Fsm.ActiveStateName);
        Assert.True(anim["bigwin"].enabled && effect.activeSelf);
        Assert.Same(play.bigWinClip.Value, AudioSource.played.Last());
        int start = Player.frameCount;
        Player.RunUntil(() => fsm.Fsm.ActiveStateName == "Idle", 600);
        Assert.InRange(Player.frameCount - start, 118, 122);

        // A jackpot outside auto-spin ends with its clip; an ordinary win requests nothing.
        State.isAutoSpin = false;
        State.spinResult.isWinJackpot = true;
        State.spinResult.winChips = 0;
        RunAction(Request());
        Assert.True(anim["jackpot"].enabled && !anim["bigwin"].enabled);
        Assert.Same(play.jackpotClip.Value, AudioSource.played.Last());
        start = Player.frameCount;
        Player.RunUntil(() => fsm.Fsm.ActiveStateName == "Idle", 600);
        Assert.InRange(Player.frameCount - start, 58, 62);
        State.spinResult.isWinJackpot = false;
        State.spinResult.winChips = 7999;
        RunAction(Request());
        Assert.Equal(new[] { "BIG WIN", "EFFECT DONE", "JACKPOT", "EFFECT DONE" }, fsm.Fsm.ReceivedEvents.Where(e => e != "FINISHED"));

        var sprite = Widget<UISprite>("Win");
        var frames = new IngamePlayWinAnimation { animSprite = sprite, finishEvent = Ev("WIN DONE") };
        var seen = new List<string>();
        var owner = Fsm("Win").Fsm;
        owner.AddState("Anim", frames);
        Player.RunUntil(() => { if (seen.LastOrDefault() != sprite.spriteName) seen.Add(sprite.spriteName); return frames.Finished; }, 600);
        Assert.Equal(Enumerable.Range(1, 54).Select(i => "win-" + i).Append(""), seen);
        Assert.Contains("WIN DONE", owner.ReceivedEvents);

        var particles = Obj("Particles").AddComponent<ParticleSystem>();
        foreach (bool digging in new[] { true, false })
        {
            GolddiggingActionBase.isRunning = digging;
            Fsm().Fsm.AddState("Effect", new IngamePlayWinEffect { particle = particles });
            Player.Run(1);
        }
        Assert.Equal(1, particles.plays);
    }

    [Fact]
    public void FifteenLineJackpotNamesItsPotAndLingers()
    {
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
        State.spinResult.idJackpot = 1;

        // Outside auto-spin the jackpot waits waitTimeExtend (0.5 s) after its 1 s clip.
        fsm.Fsm.Event("JACKPOT");
        Assert.Equal("l", text.spriteName);
        Assert.Contains("SOUND / Stop Main Sound", fsm.Fsm.ReceivedEvents);
        Assert.Same(play.jackpotClip.Value, AudioSource.played.Last());
        Assert.True(anim["jackpot"].enabled);
        int start = Player.frameCount;
        Player.RunUntil(() => fsm.Fsm.ActiveStateName == "Idle", 600);
        Assert.InRange(Player.frameCount - start, 88, 93);
    }
}
