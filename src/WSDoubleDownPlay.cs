/*
 * Plays one double-down round on a Pig or other choice. In room 0 it settles on the device: the
 * last win is staked from the local chip balance, the round counter in player prefs advances, and
 * a 70 percent draw doubles the stake or loses it. Other rooms send the choice to the server and
 * take chips, win and round from its reply. On a win the round's line sprite is recoloured.
 * ZRotation is set in the range for the side the outcome lands on, then winEvent, loseEvent or
 * failEvent fires.
 */
using System;
using HutongGames.PlayMaker;
using System.Collections;
using UnityEngine;

public class WSDoubleDownPlay : WSBase {
    [RequiredField]
    public UISprite[] LineSprites;
    [RequiredField]
    public FsmString Choice;
    [RequiredField]
    public FsmString WinChip;
    [RequiredField]
    public FsmInt Round;
    [RequiredField]
    public FsmFloat ZRotation;
    [RequiredField]
    public FsmEvent winEvent;
    [RequiredField]
    public FsmEvent loseEvent;
    [RequiredField]
    public FsmEvent failEvent;

    /// <summary>
    /// 0 for Pig and 1 for any other choice; this is the value sent in the request path.
    /// </summary>
    private int _choice;
    int[] _zPig = {5, 10, 15, 20, 25, 30, 35};
    int[] _zLobster = {50, 55, 60, 65, 70, 75, 80, 85};
    public override void OnEnter() {
        if (gameState.roomId == 0) {
            // The stake comes off the balance first and is added back doubled only on a win. For
            // example, chips 1000 and last win 100 give 900, then 1100 on a win.
            gameState.userInfo.chips -= gameState.lastWinChip;
            PlayerPrefs.SetInt("free/chips", (int)gameState.userInfo.chips);
            // WSDoubleDownStart resets RoundDD to 0, so the first play here makes round 1 and uses
            // LineSprites[0].
            int round = PlayerPrefs.GetInt("RoundDD");
            Round.Value = round + 1;
            PlayerPrefs.SetInt("RoundDD",Round.Value);
            gameState.roundDoubleDown = Round.Value;
            // Integer Range excludes 100, giving 0 to 99. Values 0 to 69 win, which is 70 draws
            // out of 100.
            var tmp = UnityEngine.Random.Range(0, 100);
            if (tmp < 70) {
                WinChip.Value = (gameState.lastWinChip*2).ToString();
                gameState.lastWinChip = long.Parse(WinChip.Value);
                gameState.userInfo.chips += gameState.lastWinChip;
                PlayerPrefs.SetInt("free/chips", (int)gameState.userInfo.chips);
                if (Choice.Value == "Pig") {
                    CalculateZRotation(true);
                    // Round is 1-based, so round n colours LineSprites[n - 1]. The array needs at
                    // least as many sprites as rounds played.
                    LineSprites[Round.Value - 1].spriteName = "mobile_brownline";
                } else {
                    CalculateZRotation(false);
                    LineSprites[Round.Value - 1].spriteName = "mobile_redline";
                }
                // Reports the round with the stake as half the new last win, the doubled win
                // itself, and the new balance.
                DeltaDNAManager.PlayerBetDoubleDown(gameState.roomId,Round.Value,gameState.lastWinChip/2,gameState.lastWinChip,gameState.userInfo.chips);
                Fsm.Event(winEvent);
                Finish();
            } else {
                if (Choice.Value == "Pig") {
                    CalculateZRotation(false);
                } else {
                    CalculateZRotation(true);
                }
                // Reported before lastWinChip is cleared, so the stake sent is the amount lost.
                DeltaDNAManager.PlayerBetDoubleDown(gameState.roomId,Round.Value,gameState.lastWinChip,0,gameState.userInfo.chips);
                WinChip.Value = "0";
                gameState.lastWinChip = 0;
                Fsm.Event(loseEvent);
                Finish();
            }
            Finish();
        } else {
            // For server rooms, the path carries the token, the double-down id saved by
            // WSDoubleDownStart, and the choice code.
            _choice = Choice.Value == "Pig" ? 0 : 1;
            service = "DoubleDownPlay/" + gameState.userInfo.token + "/" + gameState.doubledownId + "/" + _choice;
            base.OnEnter();
        }
    }

    /// <summary>
    /// Both failure handlers report the error, show a notification and fire failEvent.
    /// </summary>
    protected override void ProcessIOError(string error) {
        DeltaDNAManager.Error(gameState.roomId, error, DeltaDNAManager.ErrorAction.DOUBLEDOWN);
        MessageBox.ShowNotification(error);
        Fsm.Event(failEvent);
    }
    protected override void ProcessErrorResult(int code, string message) {
        DeltaDNAManager.Error(gameState.roomId, code, message, DeltaDNAManager.ErrorAction.DOUBLEDOWN);
        MessageBox.ShowNotification(message);
        Fsm.Event(failEvent);
    }
    protected override void ProcessSuccessResult(IDictionary result) {
        // A reply without chips fires no event, and the action only finishes.
        if (result != null && result.Contains("chips")) {
            gameState.userInfo.chips = long.Parse(result["chips"].ToString());
            WinChip.Value = result["win"].ToString();
            // Reported while lastWinChip still holds the stake, just before the server's win
            // replaces it.
            DeltaDNAManager.PlayerBetDoubleDown(gameState.roomId,Round.Value,gameState.lastWinChip,long.Parse(WinChip.Value),gameState.userInfo.chips);
            gameState.lastWinChip = long.Parse(WinChip.Value);
            // The server's round replaces the local count and picks which line sprite is
            // recoloured.
            Round.Value = int.Parse(result["round"].ToString());
            gameState.roundDoubleDown = Round.Value;
            // A win above 0 takes the win path; 0 or less takes the lose path.
            if (long.Parse(WinChip.Value) > 0) {
                if (Choice.Value == "Pig") {
                    LineSprites[Round.Value - 1].spriteName = "mobile_brownline";
                    CalculateZRotation(true);
                } else {
                    LineSprites[Round.Value - 1].spriteName = "mobile_redline";
                    CalculateZRotation(false);
                }
                Fsm.Event(winEvent);
                Finish();
            } else {
                if (Choice.Value == "Pig") {
                    CalculateZRotation(false);
                }
                else {
                    CalculateZRotation(true);
                }
                Fsm.Event(loseEvent);
                Finish();
            }


        }
        Finish();

    }

    /// <summary>
    /// A Pig outcome lands in 5 to 36 and the other side in 50 to 84, because the integer Range
    /// upper bound is exclusive. The result is stored as a float.
    /// </summary>
    private void CalculateZRotation(bool isPig) {
        if (isPig == true)
        {
            ZRotation.Value = UnityEngine.Random.Range(5, 37);
        }
        else
        {
            ZRotation.Value = UnityEngine.Random.Range(50, 85);
        }
    }

}
