/*
 * Opens the URL saved in PlayerPrefs under urlAdsLink, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SLKOpenUrlEvent : ActionBase
{
    public override void OnEnter()
    {
		base.OnEnter ();

        Application.OpenURL(PlayerPrefs.GetString("urlAdsLink"));

		Finish();
    }
}
