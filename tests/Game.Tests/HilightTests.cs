using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;
using Vectrosity;
using Xunit;

namespace Game.Tests;

public class HilightTests : Host
{
    /// <summary>Reads the highlight lines that the actions share.</summary>
    class Lines : IngameHilightBase { public static List<VectorLine> All => hilightLines; }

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
