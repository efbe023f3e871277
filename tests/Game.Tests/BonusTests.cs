using System.Collections;
using GameServer;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests;

public class BonusTests : Host
{
    const string FINISHED = "FINISHED";

    // The round a spin leaves: key 1 (multiplier +1), gold 4, luck 2 then 15, and ten digs in all.
    static readonly int[] Digs = { 4, 1, 2, 15, 4, 4, 4, 4, 4, 4, 4, 4 };

    static void Round(int roomId, int bet, int multiplier, params int[] data)
    {
        State.roomId = roomId;
        State.roomInfo[roomId].bet = bet;
        State.spinResult.bonusGameInfo = new BonusGameInfo("", multiplier, new ArrayList(data));
    }

    static FsmEventTarget To(PlayMakerFSM fsm) => new FsmEventTarget { target = FsmEventTarget.EventTarget.FSMComponent, fsmComponent = fsm };

    static PlayMakerFSM Hole(int i, GameObject anim, GameObject board)
    {
        var hole = Obj("Hole " + i);
        hole.AddComponent<UIButton>();
        var icon = Obj("icon", hole);
        foreach (var n in new[] { "key", "luck", "gold" }) Obj(n, icon).SetActive(false);
        var fsm = Fsm(owner: hole);
        fsm.Fsm.AddState("Idle").AddTransition("CLICK", "Check");
        fsm.Fsm.AddState("Check", new GolddiggingCheckHole { digEvent = Ev("DIG") }).AddTransition("DIG", "Dig").AddTransition(FINISHED, "Idle");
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

    [Fact]
    public void GoldDiggingRoundPaysEveryHoleAndTakesNoExtraDig()
    {
        Round(1, 100, 1, Digs);
        var times = Widget<UILabel>("Times");
        var mult = Widget<UILabel>("Multiplier");
        RunAction(new GolddiggingInitScreen { times = times.gameObject, multiplier = mult.gameObject });
        Assert.Equal(("10", "X1"), (times.text, mult.text));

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
        board.SetActive(false);

        var anim = Widget<UISprite>("Anim");
        var holes = Enumerable.Range(0, 12).Select(i => Hole(i, anim.gameObject, board)).ToArray();
        Player.Run(1);
        for (int i = 0; i < 11; i++)
        {
            holes[i].Fsm.Event("CLICK");
            Player.RunUntil(() => holes[i].Fsm.ActiveStateName is "Wait" or "End", 200);
            if (i != 2) continue;
            Assert.True(board.activeSelf);
            holes[3].Fsm.Event("CLICK");
            Assert.True(holes[3].Fsm.ActiveStateName == "Idle" && holes[3].GetComponent<UIButton>().isEnabled);
            RunAction(new GolddiggingPickLuck(), slots[1]);
            foreach (var s in slots.Where(s => s != slots[1])) RunAction(new GolddiggingMissLuck(), s);
            RunAction(new GolddiggingUpdateLuck(), board);
        }
        Assert.Equal("1.500", slots[1].transform.Find("value").GetComponent<UILabel>().text);
        Assert.Equal(new[] { "1.000", "1.000", "1.500", "2.000" }, slots.Where(s => s != slots[1]).Select(s => s.transform.Find("value").GetComponent<UILabel>().text).Order());
        Assert.True(new[] { "icon/gold", "icon/key", "icon/luck" }.Select((n, i) => holes[i].transform.Find(n).gameObject.activeSelf).All(a => a));
        Assert.All(holes.Take(11), h => Assert.False(h.GetComponent<UIButton>().isEnabled));
        Assert.Equal(("dig-23", false), (anim.spriteName, anim.gameObject.activeSelf));
        Assert.Equal("End", holes[10].Fsm.ActiveStateName);
        Assert.Equal(("0", "X2"), (times.text, mult.text));
        Assert.Equal(9800, State.userInfo.chipsBonus); // 400, then 1500 and 8 × 400 at X2
        Assert.Equal(9800, PlayerPrefs.GetInt("free/chips"));

        holes[11].Fsm.Event("CLICK");
        Assert.Equal("Idle", holes[11].Fsm.ActiveStateName);

        var result = Widget<UILabel>("Result");
        RunAction(new GolddiggingUpdateResult { resultText = result.gameObject });
        Assert.Equal("9.800", result.text);
        State.userInfo.chips = 1000;
        var last = holes[10].transform.Find("value").GetComponent<UILabelIncrement>();
        RunAction(new GolddiggingUpdateValue { valueText = last, updateMoneyEvent = Ev("MONEY") });
        Assert.Equal(1000 + 1600 * 2, State.userInfo.chips); // the label is tweened to 800 × X2 before it is read
        GolddiggingActionBase.isRunning = true;
        var screen = RunAction(new GolddiggingCloseScreen { continueEvent = Ev("CONTINUE") });
        Assert.Contains("CONTINUE", screen.ReceivedEvents);
        Assert.False(GolddiggingActionBase.isRunning);
        Assert.Null(State.spinResult.bonusGameInfo);
    }
}
