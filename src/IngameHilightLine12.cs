/*
 * Steps through the spin's pay lines, one per entry, using the shared counter hilightLine. Each
 * entry first hides the previous line's vector line, cell group and win label, and stops its slot
 * highlights. It then shows the next line with its win text and highlights the matched slots. When
 * every line has been shown, it resets the counter to zero and sends finishEvent.
 */
using System;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using Vectrosity;

/*
 * INGAME HILIGHT LINE
 */

public class IngameHilightLine12 : IngameHilightBase
{
    [RequiredField]
    public FsmEvent finishEvent;

    protected PayLine payLine;
    public GameObject[] lineWins;

    public override void OnEnter()
    {
        base.OnEnter();

        // payLine still holds the line shown on the last entry. Its line number is 1-based, hence
        // the minus one.
        if (hilightLine > 0)
        {
            //Disable prev hilight cells
            hilightLines[payLine.line - 1].active = false;
            hilightCells[payLine.line - 1].SetActive(false);
            lineWins[payLine.line - 1].SetActive(false);
            // hilightLine - 1 is the entry shown last time, so its matched slots are the ones told
            // to stop.
            payLine = gameState.spinResult.payLines[hilightLine - 1];

            foreach (var i in payLine.matched)
            {
                hilightSlotFsms[int.Parse(i.ToString())].Event("SLOT / Stop Hilight");
            }
        }

        if (hilightLine == gameState.spinResult.payLines.Count)
        {
            hilightLine = 0;
            base.Fsm.Event(finishEvent);
        }
        else
        {
            payLine = gameState.spinResult.payLines[hilightLine];
            hilightLines[payLine.line - 1].active = true;
            hilightCells[payLine.line - 1].SetActive(true);
            lineWins[payLine.line - 1].SetActive(true);

            string txtWinChip = string.Empty;
            // Per-line text from the spin result is used when present. Otherwise the line's pay
            // value picks a prize table row: kinds 1 to 3 and 4 to 5 each get a fixed label, and
            // any other kind shows its payout times the room bet, e.g. 20 at bet 100 gives 2000.
            if (gameState.spinResult.payHilines != null)
                txtWinChip = gameState.spinResult.payHilines[payLine.line - 1];
            else
            {
                int winValue = gameState.spinResult.pays[payLine.line - 1];
                int[] prizeMap = PRIZE_MAP.PRIZE_MAPS_THAPNHI[winValue];

                switch (prizeMap[2])
                {
                    case 1:
                    case 2:
                    case 3:
                        txtWinChip = "Hũ sao";
                        break;
                    case 4:
                    case 5:
                        txtWinChip = "Pháo Hoa";
                        break;
                    default:
                        txtWinChip = GameState.FormatLong(prizeMap[3] * gameState.roomInfo[gameState.roomId].bet);
                        break;
                }                
            }

            lineWins[payLine.line - 1].GetComponentInChildren<UILabel>().text = txtWinChip;

            foreach (var i in payLine.matched)
            {
                hilightSlotFsms[int.Parse(i.ToString())].Event("SLOT / Hilight");
            }

            // The counter advances after showing, so the next entry hides this line and shows the
            // following one.
            hilightLine++;
        }

        DrawHilight();
        base.Finish();
    }
}
