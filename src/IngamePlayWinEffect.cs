/*
 * Plays the particle system on entry unless the golddigging flag is set. It never calls Finish, so
 * the action stays active.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngamePlayWinEffect : ActionBase
{
	[RequiredField]
	[CheckForComponent(typeof(ParticleSystem))]
	public ParticleSystem particle;

	public override void OnEnter ()
	{
		base.OnEnter();

		if (!GolddiggingActionBase.isRunning)
		{
			particle.Play();
		}
	}
}
