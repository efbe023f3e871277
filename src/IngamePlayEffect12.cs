/*
 * Plays the spin-result effect. On entry it picks one animation and clip, checking in this order:
 * jackpot, bonus game, no win (which finishes at once), big win, then normal win. It plays them
 * and shows Effect. OnUpdate waits until the animation is disabled or past its length, then sends
 * effectEvent and finishes. Jackpot and big win also stop the main sound and set _isWaitTime,
 * which adds a timed wait. During auto spin, waitTime must also have elapsed since entry.
 * Otherwise, waitTimeExtend must elapse after the animation ends.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngamePlayEffect12 : ActionBase 
{
	[RequiredField]
	[CheckForComponent(typeof(Animation))]
	public FsmOwnerDefault gameObject;
	
	[RequiredField]
	public FsmGameObject Effect;
	
	[UIHint(UIHint.Animation)]
	[RequiredField]
	public FsmString winAnimation;
	[ObjectType(typeof(AudioClip))]
	[RequiredField]
	public FsmObject winClip;
	
	[RequiredField]
	[UIHint(UIHint.Animation)]
	public FsmString bigWinAnimation;
	[ObjectType(typeof(AudioClip))]
	[RequiredField]
	public FsmObject bigWinClip;
	
	[UIHint(UIHint.Animation)]
	[RequiredField]
	public FsmString jackpotAnimation;
	[RequiredField]
	[ObjectType(typeof(AudioClip))]
	public FsmObject jackpotClip;
	
	[RequiredField]
	public UISprite textJackpots;
	
	[ObjectType(typeof(AudioClip))]
	[RequiredField]
	public FsmObject bonusGameClip;
	
	[RequiredField]
	public FsmEvent effectEvent;
	
	protected AnimationState anim;
	
	[RequiredField]
	public FsmFloat waitTime;
	[RequiredField]
	public FsmFloat waitTimeExtend;
	
	/// <summary>
	/// Set only for jackpot and big win; it selects the longer wait paths in OnUpdate.
	/// </summary>
	private bool _isWaitTime;
	private float timer;
	
	#region Actions Callback
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		timer = 0f;
		_isWaitTime = false;
		
		GameObject o = Fsm.GetOwnerDefaultTarget (gameObject);
		AudioClip c;

		if(gameState.spinResult.isWinJackpot)
		{
			Fsm.BroadcastEvent("SOUND / Stop Main Sound", false);
			_isWaitTime = true;
			anim = o.GetComponent<Animation>()[jackpotAnimation.Value];
			c = jackpotClip.Value as AudioClip;
			switch(gameState.spinResult.idJackpot)
			{
			case 0:
				textJackpots.spriteName = "t";
				break;
			case 1:
				textJackpots.spriteName = "l";
				break;
			case 2:
				textJackpots.spriteName = "p";
				break;
			}
		}
		else if (gameState.spinResult.bonusGameInfo != null) 
		{
			anim = o.GetComponent<Animation>()[winAnimation.Value];
			c = bonusGameClip.Value as AudioClip;
		}		
		else if(gameState.spinResult.winChips == 0)
		{
			Finish();
			return;
		}
		else if(gameState.spinResult.winChips >= 80 * gameState.roomInfo[gameState.roomId].bet)
		{
			// A big win is at least 80 times the room's bet. With a bet of 100, any win of 8000
			// chips or more lands here.
			Fsm.BroadcastEvent("SOUND / Stop Main Sound", false);
			_isWaitTime = true;
			anim = o.GetComponent<Animation>()[bigWinAnimation.Value];
			c = bigWinClip.Value as AudioClip;
		}
		else
		{
			anim = o.GetComponent<Animation>()[winAnimation.Value];
			c = winClip.Value as AudioClip;
		}
		
		o.GetComponent<Animation>().Play (anim.name, PlayMode.StopAll);
		Effect.Value.SetActive(true);
		AudioSource.PlayClipAtPoint(c, o.transform.position);
	}
	
	
	public override void OnUpdate ()
	{		
		base.OnUpdate();
		
		if (gameState.isAutoSpin && _isWaitTime)
		{
			timer += Time.deltaTime;
			// The timer counts from entry, so the animation end and waitTime must both be reached
			// before the event fires.
			if (timer >= waitTime.Value)
			{
				if (!anim.enabled || anim.time > anim.length)
				{
					Fsm.Event (effectEvent);
					Finish ();
				}
			}
		}
		else
		{
			if(_isWaitTime)
			{
				// Here the timer advances only once the animation has ended, so waitTimeExtend
				// acts as a pause after it.
				if (!anim.enabled || anim.time > anim.length)
				{
					timer += Time.deltaTime;
					if (timer >= waitTimeExtend.Value)
					{
						Fsm.Event (effectEvent);
						Finish ();
					}
				}
			}
			else
			{
				if (!anim.enabled || anim.time > anim.length)
				{
					Fsm.Event (effectEvent);
					Finish ();
				}
			}			
		}		
	}

	#endregion
	
}
