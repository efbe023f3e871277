/*
 * Activates the highlight sprite at the index held in positionHl, then finishes.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

/***
 * Double Down
 ***/

// Highlight action
public class DoubleDownShowResultHl12 : ActionBase
{
    [RequiredField]
    public FsmInt positionHl;

    [RequiredField]
    public GameObject[] spriteHls;

    public override void OnEnter()
    {
        base.OnEnter();

        spriteHls[positionHl.Value].SetActive(true);

        Finish();
    }
}
