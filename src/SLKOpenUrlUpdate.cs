/*
 * Opens the URL saved in PlayerPrefs under versionLink, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SLKOpenUrlUpdate : ActionBase
{
    public override void OnEnter()
    {
		base.OnEnter ();

        Application.OpenURL(PlayerPrefs.GetString("versionLink"));
		
		Finish();
    }
}
