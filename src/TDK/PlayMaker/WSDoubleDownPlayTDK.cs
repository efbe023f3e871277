/*
 * Plays one double-down round, a pig-or-lobster guess on the last win. In room 0 the round is
 * settled locally with a random draw, and the round counter is kept in PlayerPrefs. In other rooms
 * it builds a DoubleDownPlay service path and leaves the request to the base class, whose result
 * comes back through ProcessSuccessResult or an error handler. Both paths set the win text, round
 * number and a wheel angle for the side that came up, then fire the win, lose or fail event.
 */
namespace TDK.PlayMaker {

using System.Collections;
using UnityEngine;
using HutongGames.PlayMaker;

public class WSDoubleDownPlayTDK : WSBase {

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

  private int _choice;

  private int[] _zPig = new int[] { 5, 10, 15, 20, 25, 30, 35 };
  private int[] _zLobster = new int[] { 50, 55, 60, 65, 70, 75, 80, 85 };

  public override void OnEnter() {
    if (gameState.roomId == 0) {
      // The stake is taken from the chips first, and a win adds back double. So a stake of 100
      // leaves chips down 100, then up 200 for a net gain of 100.
      gameState.userInfo.chips -= gameState.lastWinChip;
      PlayerPrefs.SetInt("free/chips", (int)gameState.userInfo.chips);

      int round = PlayerPrefs.GetInt("RoundDD");
      Round.Value = round + 1;
      PlayerPrefs.SetInt("RoundDD", Round.Value);
      gameState.roundDoubleDown = Round.Value;

      // Random.Range(0, 100) returns 0 to 99, so a draw below 70 wins about 70 percent of rounds.
      int winRandom = UnityEngine.Random.Range(0, 100);
      string playerChoice = Choice.Value;
      if (winRandom < 70) {
        WinChip.Value = (gameState.lastWinChip * 2).ToString();
        gameState.lastWinChip = long.Parse(WinChip.Value);
        gameState.userInfo.chips += gameState.lastWinChip;
        PlayerPrefs.SetInt("free/chips", (int)gameState.userInfo.chips);
        // On a win the angle lands on the chosen side, and on a loss on the other side.
        if (playerChoice == "Pig") {
          CalculateZRotation(true);
        } else {
          CalculateZRotation(false);
        }
        
        // lastWinChip has already been doubled, so half of it is logged as the stake.
        DeltaDNAManager.PlayerBetDoubleDown(gameState.roomId, Round.Value, gameState.lastWinChip / 2, gameState.lastWinChip, gameState.userInfo.chips);
        Fsm.Event(winEvent);
        Finish();
      } else {
        if (playerChoice == "Pig") {
          CalculateZRotation(false);
        } else {
          CalculateZRotation(true);
        }

        DeltaDNAManager.PlayerBetDoubleDown(gameState.roomId, Round.Value, gameState.lastWinChip, 0, gameState.userInfo.chips);
        WinChip.Value = "0";
        gameState.lastWinChip = 0;
        Fsm.Event(loseEvent);
        Finish();
      }
      Finish();
      return;
    }

    // Pig is sent as 0 and any other choice as 1.
    _choice = (Choice.Value == "Pig") ? 0 : 1;
    service = "DoubleDownPlay/" + gameState.userInfo.token + "/"
      + gameState.doubledownId + "/" + _choice;

    // The request is started only on this path, after service is set.
    base.OnEnter();
  }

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
    // Without a chips entry no event fires and the action just finishes.
    if (result != null && result.Contains("chips")) {
      gameState.userInfo.chips = long.Parse(result["chips"].ToString());
      WinChip.Value = result["win"].ToString();
      // Logged before lastWinChip is overwritten, so it records the old stake together with the
      // new win.
      DeltaDNAManager.PlayerBetDoubleDown(gameState.roomId, Round.Value, gameState.lastWinChip, long.Parse(WinChip.Value), gameState.userInfo.chips);
      gameState.lastWinChip = long.Parse(WinChip.Value);
      Round.Value = int.Parse(result["round"].ToString());
      gameState.roundDoubleDown = Round.Value;

      // A positive win means the guess was right, and zero counts as a loss.
      if (long.Parse(WinChip.Value) > 0) {
        if (Choice.Value == "Pig") {
          CalculateZRotation(true);
        } else {
          CalculateZRotation(false);
        }
        Fsm.Event(winEvent);
        Finish();
      } else {
        
        if (Choice.Value == "Pig") {
          CalculateZRotation(false);
        } else {
          CalculateZRotation(true);
        }
        Fsm.Event(loseEvent);
        Finish();
      }
    }
    Finish();
  }

  /// <summary>
  /// Pig angles fall from 20 to 149 and lobster angles from 200 to 349, because Random.Range with
  /// int arguments excludes the upper bound.
  /// </summary>
  private void CalculateZRotation(bool isPig) {
    if (isPig) {
      ZRotation.Value = UnityEngine.Random.Range(20, 150);
    } else {
      ZRotation.Value = UnityEngine.Random.Range(200, 350);
    }
  }
}

}
