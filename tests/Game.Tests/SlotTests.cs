using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests;

public class SlotTests : Host
{
    [Fact]
    public void FreePlaySpinPaysTheLinesItDraws()
    {
        State.roomId = 0;
        State.roomInfo[0].bet = 100;
        State.roomInfo[0].jackpot = 50000000;
        State.userInfo.chips = 1000000;
        State.betLines = new ArrayList { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 };
        UnityEngine.Random.InitState(7);
        for (int spin = 0; spin < 200 && State.spinResult.payLines == null; spin++)
        {
            long before = State.userInfo.chips;
            RunAction(new WSSpin { errorFsm = Obj("Err"), successEvent = Ev("OK"), timeOut = 15f });
            var sr = State.spinResult;
            Assert.Equal(before - 2000 + sr.winChips, State.userInfo.chips);
            if (sr.payLines == null) continue;
            var line = sr.payLines[0];
            var row = PRIZE_MAP.PRIZE_MAPS[sr.pays[line.line - 1]];
            Assert.Equal(row[1], line.matched.Count);
            foreach (int cell in line.matched)
                Assert.Equal(row[0], sr.GetSlot(cell % 5, cell / 5));
        }
        Assert.NotNull(State.spinResult.payLines);
    }
}
