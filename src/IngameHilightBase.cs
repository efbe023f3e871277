/*
 * Holds static highlight state shared by every highlight action, so the lines and cells set up by
 * IngameInitHilight are seen by the others. DrawHilight draws each shared line.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public abstract class IngameHilightBase : ActionBase {

    protected static List<VectorLine> hilightLines;
    protected static GameObject[] hilightCells;
    protected static HutongGames.PlayMaker.Fsm[] hilightSlotFsms;
    protected static int hilightLine;

    protected void DrawHilight() {
        for (int i = 0; i < hilightLines.Count; i++) {
            hilightLines[i].Draw();
        }
    }

}
