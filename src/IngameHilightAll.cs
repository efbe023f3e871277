/*
 * Shows or hides every winning pay line and its cell at once, following the hilight flag, then
 * resets the line cursor and redraws.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class IngameHilightAll : IngameHilightBase {

    [RequiredField]
    public FsmBool hilight;
    public FsmEvent successEvent;
    public GameObject[] lineWins;

    public override void OnEnter() {
        base.OnEnter();

        if (gameState.spinResult.payLines != null) {
            foreach (PayLine payLine in gameState.spinResult.payLines) {
                hilightLines[payLine.line - 1].active = hilight.Value;
                hilightCells[payLine.line - 1].SetActive(hilight.Value);
                // Win labels are only ever hidden here, so showing all lines leaves each label as
                // it was.
                if (!hilight.Value)
                    lineWins[payLine.line - 1].SetActive(false);
            }
            // Resetting to 0 makes IngameHilightLine start again from the first pay line.
            hilightLine = 0;

            if (successEvent != null) {
                Fsm.Event(successEvent);
            }
        }

        DrawHilight();
        Finish();
    }

}
