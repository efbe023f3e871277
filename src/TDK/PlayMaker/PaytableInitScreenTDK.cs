/*
 * Shows the current room's bonus background and reports the outcome through the isDone or isFail
 * event.
 */
namespace TDK.PlayMaker {
using UnityEngine;
using HutongGames.PlayMaker;

public class PaytableInitScreenTDK : ActionBase {

  [RequiredField]
  public UITexture Background;
  public FsmEvent isDone;
  public FsmEvent isFail;

  public override void OnEnter() {
    base.OnEnter();

    // Room 0 uses BonusTextures[5], and room n uses index n - 1, so room 3 uses index 2. A missing
    // texture fires isFail.
    if (gameState.roomId == 0) {
      if (gameState.BonusTextures[5] == null) {
        Fsm.Event(isFail);
      } else {
        Background.mainTexture = gameState.BonusTextures[5];
        Fsm.Event(isDone);
      }
    } else {
      if (gameState.BonusTextures[gameState.roomId - 1] == null) {
        Fsm.Event(isFail);
      } else {
        Background.mainTexture = gameState.BonusTextures[gameState.roomId - 1];
        Fsm.Event(isDone);
      }
    }

    Finish();
  }
}

}
