/*
 * Plays a sprite flipbook. Every secondsPerFrame it advances spriteName from "win-1" to "win-54".
 * After one more frame interval it clears the sprite, fires finishEvent if one is set, and
 * finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class IngamePlayWinAnimation : FsmStateAction
{
	[RequiredField]
	[CheckForComponent(typeof(UISprite))]
	public UISprite animSprite;

	[RequiredField]
	public FsmFloat secondsPerFrame = 0.04167f; // 24 fps

	public FsmEvent finishEvent;

    protected const int MAX_FRAMEID = 54;
	protected int frameId;
	protected float spf;

	public override void OnEnter()
	{
		base.OnEnter();

		frameId = 0;
		spf = 0f;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		spf += Time.deltaTime;

		if (frameId < MAX_FRAMEID)
		{
			if (spf >= secondsPerFrame.Value)
			{
				frameId++;
				animSprite.spriteName = "win-" + frameId;
				// Subtracting keeps the leftover time so frames don't drift, but at most one frame
				// advances per update even after a long frame.
				spf -= secondsPerFrame.Value;
			}
		}
		else
		{
			if (spf >= secondsPerFrame.Value)
			{
				animSprite.spriteName = string.Empty;
                if (finishEvent != null)
                {
                    Fsm.Event(finishEvent);
                }

                Finish();
			}
		}
	}
}
