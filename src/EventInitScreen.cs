/*
 * On state entry, copies the shared ads texture into Background and sends isDone, or sends isFail
 * when no ads texture is loaded.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class EventInitScreen : ActionBase
{
	[RequiredField]
	public UITexture Background;

	public FsmEvent isDone;

	public FsmEvent isFail;

	public override void OnEnter()
	{
		base.OnEnter();
		if (gameState.AdsTextures == null)
		{
			Debug.Log("Ads texture null");
			base.Fsm.Event(isFail);
		}
		else
		{
			Background.mainTexture = gameState.AdsTextures;
			base.Fsm.Event(isDone);
		}
		Finish();
	}
}
