/*
 * Chooses a win animation and sound from the last spin result and plays them on the target. It
 * also activates Effect. OnUpdate then waits for the animation to end before sending effectEvent
 * and finishing. Jackpot takes priority, then a bonus game (regular win clip), then the chip
 * amount. Jackpot and big win set _isWaitTime, which under auto spin also demands at least
 * waitTime seconds.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngamePlayEffect : ActionBase
{
    [RequiredField]
    [CheckForComponent(typeof(Animation))]
    public FsmOwnerDefault gameObject;

    [RequiredField]
    public FsmGameObject Effect;

    [RequiredField]
    [UIHint(UIHint.Animation)]
    public FsmString winAnimation;

    [RequiredField]
    [ObjectType(typeof(AudioClip))]
    public FsmObject winClip;

    [RequiredField]
    [UIHint(UIHint.Animation)]
    public FsmString bigWinAnimation;

    [RequiredField]
    [ObjectType(typeof(AudioClip))]
    public FsmObject bigWinClip;

    [RequiredField]
    [UIHint(UIHint.Animation)]
    public FsmString jackpotAnimation;

    [RequiredField]
    [ObjectType(typeof(AudioClip))]
    public FsmObject jackpotClip;

    [RequiredField]
    public FsmEvent effectEvent;

    protected AnimationState anim;
    [RequiredField]
    public FsmFloat waitTime;
    private bool _isWaitTime = false;
    private float timer = 0;

    public override void OnEnter()
    {
        base.OnEnter();

        // The action is re-entered each spin, so the timer and wait flag from the previous run
        // must be cleared.
        timer = 0;
        _isWaitTime = false;

        GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

        AudioClip clip;
        if (gameState.spinResult.isWinJackpot)
        {
            _isWaitTime = true;
            anim = go.GetComponent<Animation>()[jackpotAnimation.Value];
            clip = jackpotClip.Value as AudioClip;
        }
        else if (gameState.spinResult.bonusGameInfo != null)
        {
            anim = go.GetComponent<Animation>()[winAnimation.Value];
            clip = winClip.Value as AudioClip;
        }
        else
        {
            // With no win chips and no bonus or jackpot, the action ends here without playing
            // anything or sending effectEvent.
            if (gameState.spinResult.winChips == 0)
            {
                Finish();
                return;
            }
            // For example, with a room bet of 50 the threshold is 4000: a 4000 win plays the
            // big-win clip and 3999 the regular one.
            if (gameState.spinResult.winChips >= 80 * gameState.roomInfo[gameState.roomId].bet)
            {
                _isWaitTime = true;
                anim = go.GetComponent<Animation>()[bigWinAnimation.Value];
                clip = bigWinClip.Value as AudioClip;
            }
            else
            {
                anim = go.GetComponent<Animation>()[winAnimation.Value];
                clip = winClip.Value as AudioClip;
            }
        }

        // PlayMode.StopAll stops any other clip on the Animation before this one starts.
        go.GetComponent<Animation>().Play(anim.name, PlayMode.StopAll);
        Effect.Value.SetActive(true);
        AudioSource.PlayClipAtPoint(clip, go.transform.position);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Under auto spin, jackpot and big-win effects need both the minimum wait and the end of
        // the animation. All other cases need only the end of the animation.
        if (gameState.isAutoSpin && _isWaitTime)
        {
            timer += Time.deltaTime;
            if (timer >= waitTime.Value)
            {
                // For example, with waitTime 3 and a 2 s clip the event fires at about 3 s, while
                // a 5 s clip ends it at about 5 s.
                if (!anim.enabled || anim.time > anim.length)
                {
                    Fsm.Event(effectEvent);
                    Finish();
                }
            }
        }
        else if (!anim.enabled || anim.time > anim.length)
        {
            Fsm.Event(effectEvent);
            Finish();
        }
    }
}
