/*
 * Steps through the spin's pay lines, one per entry. It hides the previously shown line, then
 * shows the next line with its cell and win label, sets the label text and sends a hilight event
 * to each matched slot FSM. After the last pay line it resets the cursor to 0 and sends
 * finishEvent.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class IngameHilightLine : IngameHilightBase {

    [RequiredField]
    public FsmEvent finishEvent;

    /// <summary>
    /// Kept across entries so the next entry can hide this line. It is read only when hilightLine
    /// is above 0.
    /// </summary>
    protected PayLine payLine;
    public GameObject[] lineWins;

    public override void OnEnter() {
        base.OnEnter();

        if (hilightLine > 0) {
            hilightLines[payLine.line - 1].active = false;
            hilightCells[payLine.line - 1].SetActive(false);
            lineWins[payLine.line - 1].SetActive(false);
        }
        if (hilightLine == gameState.spinResult.payLines.Count) {
            hilightLine = 0;
            Fsm.Event(finishEvent);
        } else {
            payLine = gameState.spinResult.payLines[hilightLine];
            hilightLines[payLine.line - 1].active = true;
            hilightCells[payLine.line - 1].SetActive(true);
            lineWins[payLine.line - 1].SetActive(true);
            int prizeMapId = gameState.spinResult.pays[payLine.line - 1];
            int[] prizeMap = PRIZE_MAP.PRIZE_MAPS[prizeMapId];
            string msg = string.Empty;
            if (gameState.spinResult.payHilines != null) {
                msg = gameState.spinResult.payHilines[payLine.line - 1];
            } else {
                // Without per-line text the label comes from the prize map. Values 1 to 3 give
                // fixed labels; anything else shows prizeMap[3] times the room bet, so 5 and 100
                // give 500, formatted.
                switch (prizeMap[2]) {
                    case 1:
                        msg = "Hũ sao"; break;
                    case 2:
                        msg = "Đào vàng"; break;
                    case 3:
                        msg = "Quay miễn phí"; break;
                    default:
                        msg = GameState.FormatLong(prizeMap[3] * gameState.roomInfo[gameState.roomId].bet);
                        break;
                }
            }
            lineWins[payLine.line - 1].GetComponentInChildren<UILabel>().text = msg;
            foreach (object match in payLine.matched) {
                hilightSlotFsms[int.Parse(match.ToString())].Event("SLOT / Hilight");
            }
            hilightLine++;
        }

        DrawHilight();
        Finish();
    }

}
