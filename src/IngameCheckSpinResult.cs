/*
 * Decides what follows a finished spin by checking the shared spin result in a fixed priority
 * order. A bonus game opens the bonus sub-screen, and newly won free spins show the free-spin
 * screen. A finished free-spin run opens its result sub-screen. Otherwise another spin is
 * requested when free spins remain, or when auto-spin is on and the chips still cover the stake.
 */
using HutongGames.PlayMaker;

public class IngameCheckSpinResult : ActionBase {

    [RequiredField]
    public FsmEventTarget spinTarget;
    [RequiredField]
    public FsmEvent spinEvent;
    [RequiredField]
    public FsmGameObject freeSpinScreen;
    [RequiredField]
    public FsmString bonusGameScreen = "BonusGame - Gold Digging";
    [RequiredField]
    public FsmString freeSpinResult = "InGame - FreeSpinResult";

    public override void OnEnter() {
        base.OnEnter();

        // The order matters: a result carrying both bonus info and free spins opens only the bonus
        // screen.
        if (gameState.spinResult.bonusGameInfo != null) {
            GolddiggingActionBase.isRunning = true;
            Fsm.EventData.StringData = bonusGameScreen.Value;
            Fsm.BroadcastEvent("MACHINE / Create Sub-Screen", false);
        } else if (gameState.spinResult.freeSpins > 0) {
            freeSpinScreen.Value.SetActive(true);
        } else if (freeSpinDone > 0 && gameState.userInfo.freeSpins == 0) {
            Fsm.EventData.StringData = freeSpinResult.Value;
            Fsm.BroadcastEvent("MACHINE / Create Sub-Screen", false);
        } else if (gameState.isAutoSpin) {
            if (gameState.userInfo.freeSpins > 0) {
                Fsm.Event(spinTarget, spinEvent);
            } else {
                long bet = gameState.roomInfo[gameState.roomId].bet * gameState.betLines.Count;
                if (gameState.userInfo.chips < bet) {
                    MessageBox.ShowNotification("Bạn không có đủ sao để quay. Hãy nạp thêm sao để chơi game.");
                    gameState.isAutoSpin = false;
                    // Only this branch and the last fallback call Finish. Auto-spin is switched
                    // off first, so the next check falls into the manual branch.
                    Finish();
                } else {
                    Fsm.Event(spinTarget, spinEvent);
                }
            }
        } else {
            if (gameState.userInfo.freeSpins > 0) {
                Fsm.Event(spinTarget, spinEvent);
            } else {
                Finish();
            }
        }
    }

}
