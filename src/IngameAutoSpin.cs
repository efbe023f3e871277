/*
 * Toggles auto-spin for the owner's button. The stake is the current room's bet per line times the
 * number of selected bet lines. When the user's chips are below that stake, the action shows a
 * notification and nothing else changes. Otherwise it flips the shared auto-spin flag and swaps
 * the button sprites to match; turning auto-spin on also sends the configured event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameAutoSpin : ActionBase {

    [RequiredField]
    public FsmEventTarget eventTarget;
    [RequiredField]
    public FsmEvent eventName;

    public override void OnEnter() {
        base.OnEnter();

        // Check for enough chip
        long bet = gameState.roomInfo[gameState.roomId].bet * gameState.betLines.Count;
        if (gameState.userInfo.chips < bet) {
            MessageBox.ShowNotification("Bạn không có đủ sao để quay. Hãy nạp thêm sao để chơi game.");
        } else {
            gameState.isAutoSpin = !gameState.isAutoSpin;
            UIButton btn = Owner.GetComponent<UIButton>();
            if (gameState.isAutoSpin) {
                btn.normalSprite     = "btn-stopautospin";
                btn.hoverSprite      = "btn-stopautospin";
                btn.pressedSprite    = "btn-stopautospin-click";
                btn.disabledSprite   = "btn-stopautospin-disable";
                // While auto-spin runs the button stays disabled; switching it off re-enables the
                // button only when no spin is in progress.
                btn.isEnabled        = false;
                Fsm.Event(eventTarget, eventName);
            } else {
                btn.normalSprite     = "btn-autospin";
                btn.hoverSprite      = "btn-autospin";
                btn.pressedSprite    = "btn-autospin-click";
                btn.disabledSprite   = "btn-autospin-disable";
                btn.isEnabled        = !gameState.isSpinning;
            }
        }

        Finish();
    }

}
