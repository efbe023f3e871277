/*
 * Plays a dig animation by stepping a sprite through frames dig-01 to dig-23, then waiting
 * trailingTime before hiding it. OnEnter resets the frame and timer and shows the sprite. OnUpdate
 * advances at most one frame per update, then sends finishEvent if one is set and finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class GolddiggingPlayDigAnimation : FsmStateAction
{
	protected const int MAX_FRAMEID = 23;

	[CheckForComponent(typeof(UISprite))]
	[RequiredField]
	public FsmGameObject animationSprite;

	[RequiredField]
	public FsmFloat secondsPerFrame = 0.04167f;

	[RequiredField]
	public FsmFloat trailingTime = 0.5f;

	public FsmEvent finishEvent;

	protected UISprite animSprite;

	protected int frameId;

	protected float spf;

	public override void OnEnter()
	{
		base.OnEnter();
		frameId = 0;
		spf = 0f;
		animSprite = animationSprite.Value.GetComponent<UISprite>();
		animationSprite.Value.SetActive(true);
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (frameId < 23)
		{
			spf += Time.deltaTime;
			if (spf >= secondsPerFrame.Value)
			{
				frameId++;
				// The "00" format pads to two digits, so frame 5 becomes "dig-05".
				animSprite.spriteName = "dig-" + frameId.ToString("00");
				// Subtracting keeps the leftover time so frames don't drift; at 0.04167 s per
				// frame, 23 frames take about 0.96 s, and the trailing wait starts from that
				// leftover.
				spf -= secondsPerFrame.Value;
			}
		}
		else if (spf < trailingTime.Value)
		{
			spf += Time.deltaTime;
		}
		else
		{
			animationSprite.Value.SetActive(false);
			if (finishEvent != null)
			{
				base.Fsm.Event(finishEvent);
			}
			Finish();
		}
	}
}
