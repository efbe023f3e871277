/*
 * Hides every child of the owner, then reactivates the "Row N" child for each line number in
 * gameState.betLines.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// Show betted rows
/// </summary>
public class IngameShowBetRows : ActionBase
{
    public override void OnEnter ()
	{
        base.OnEnter();

        NGUITools.SetActiveChildren(Owner, false);

        Transform t = Owner.transform;
        for (int i = 0; i < gameState.betLines.Count; i++)
        {
            // Each bet line number needs a matching "Row N" child, or the .gameObject access
            // throws.
            t.Find("Row " + gameState.betLines[i]).gameObject.SetActive(true);
        }

        Finish();
	}
}
