/*
 * Stores 1 under "settings/autoLogin" in PlayerPrefs and finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class IngameRequestLogin : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();

        PlayerPrefs.SetInt("settings/autoLogin", 1);
        Finish();
    }
}
