/*
 * Runs the inherited IngameActionBase entry logic and then finishes at once, adding nothing of its
 * own.
 */
using HutongGames.PlayMaker;

public class IngameBackToLobby : IngameActionBase {

    public override void OnEnter() {
        base.OnEnter();
        Finish();
    }

}
