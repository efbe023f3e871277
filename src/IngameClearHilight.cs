/*
 * Turns off pay-line highlights held in the static state shared through IngameHilightBase, then
 * redraws the lines.
 */
using UnityEngine;

public class IngameClearHilight : IngameHilightBase {

    public override void OnEnter() {
        base.OnEnter();

        if (gameState.spinResult.payLines != null) {
            // At 0 every line and cell is hidden. Any other value counts one past the last line
            // shown by IngameHilightLine, so only payLines[hilightLine - 1] is hidden and its
            // matched slots get a stop event.
            if (hilightLine == 0) {
                for (int i = 0; i < hilightLines.Count; i++) {
                    hilightLines[i].active = false;
                    hilightCells[i].SetActive(false);
                }
            } else {
                PayLine payLine = gameState.spinResult.payLines[hilightLine - 1];
                hilightLines[payLine.line - 1].active = false;
                hilightCells[payLine.line - 1].SetActive(false);
                foreach (object match in payLine.matched) {
                    hilightSlotFsms[int.Parse(match.ToString())].Event("SLOT / Stop Hilight");
                }
            }
        }

        DrawHilight();
        Finish();
    }

}
