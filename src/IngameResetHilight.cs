/*
 * Clears the inherited hilightLines and hilightCells by setting both to null, then finishes.
 */
using HutongGames.PlayMaker;

public class IngameResetHilight : IngameHilightBase
{
    public override void OnEnter()
    {
        base.OnEnter();

        hilightLines = null;
        hilightCells = null;

        Finish();
    }
}
