/*
 * Marks the user as logged out in the shared game state and finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class IngameSpinError : ActionBase
{
    public override void OnEnter()
    {
        base.OnEnter();

        gameState.isLoggedIn = false;
        Finish();
    }
}
