using HutongGames.PlayMaker;

/***
 * Bet lines
 */

public class BetlinesInitScreen12 : BetlinesActionBase
{
    [RequiredField]
    public FsmEventTarget successTarget;

    [RequiredField]
    public FsmEvent successEvent;

    public override void OnEnter()
    {
        base.OnEnter();

        // Selected line numbers arrive as 1-based values in 1..15. They are stored at index value
        // minus one. An array of another size, left by the 20-line screen, is replaced.
        if(choosedLines == null || choosedLines.Length != 15)
            choosedLines = new bool[15];
        for (int i = 0; i < gameState.betLines.Count; i++)
            choosedLines[int.Parse(gameState.betLines[i].ToString()) - 1] = true;

        Fsm.Event(successTarget, successEvent);

        Finish();
    }
}
