/*
 * Undoes IngameStartSpin's locks. It re-enables the spin, bet-line and auto-spin buttons and
 * clears isSpinning, but leaves the double-down buttons as they are.
 */
using HutongGames.PlayMaker;

public class IngameStopSpin : ActionBase
{
    [RequiredField]
    public UIButton spinButton;

    [RequiredField]
    public UIButton betLines;

    [RequiredField]
    public UIButton autoSpin;

    public override void OnEnter ()
    {
        base.OnEnter();

        spinButton.isEnabled = true;
        betLines.isEnabled = true;
        autoSpin.isEnabled = true;
        gameState.isSpinning = false;
        Finish();
    }
}
