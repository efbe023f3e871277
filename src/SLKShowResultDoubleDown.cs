/*
 * Formats the game state's last win into the winChip string variable, then finishes at once.
 */
using HutongGames.PlayMaker;

public class SLKShowResultDoubleDown : ActionBase {
    public FsmString winChip;

    public override void OnEnter() {
        winChip.Value = GameState.FormatLong(gameState.lastWinChip);
        Finish();
    }
}
