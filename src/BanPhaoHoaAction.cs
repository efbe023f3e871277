/*
 * PlayMaker actions for a bonus round of up to four shots, sharing their progress through static
 * fields. Init resets the shared counters. Check starts a shot only when none is pending: it
 * disables the owner's collider, sets the current index's bit in a bitmask and sends the dig
 * event. Each Show instance runs its own stage machine over repeated entries. It reads the next
 * result, shows values and effects, credits chips, and fires the result event after the last shot.
 * UpdateResult writes the round total into a label.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

/*
 * Ban Phao Hoa
 */
public abstract class BanPhaoHoaActionBase : ActionBase
{
    [HideInInspector]
    public static bool isRunning = false;
    /// <summary>
    /// Position in the spin's bonus data list, advanced by one each time a Show action reads an
    /// entry.
    /// </summary>
    protected static int dataIdx;
    /// <summary>
    /// Running sum of the chips credited by every shot this round; UpdateResult displays it.
    /// </summary>
    protected static int totalDigged;
    /// <summary>
    /// Bitmask of shots in progress. Check starts a shot only when it is zero, so at most one shot
    /// runs at a time.
    /// </summary>
    protected static int diggingStates = 0;
    /// <summary>
    /// Shots taken this round. Show stops reading data at 4, and a zero result jumps it straight to
    /// 4.
    /// </summary>
    protected static int count = 0;
    /// <summary>
    /// Makes the after-last-shot branch in Show send resultEvent just once per round.
    /// </summary>
    protected static bool callWS = false;
}

public class BanPhaoHoaCheck : BanPhaoHoaActionBase
{
    [RequiredField]
    public FsmEvent digEvent;

    public override void OnEnter()
    {
        base.OnEnter();

        Debug.Log("diggingStates: " + diggingStates);
        // While a shot is pending, its bit stays set until Show clears it, so entries in that time
        // do nothing but finish.
        if (diggingStates == 0)
        {
            // Turns off the owner's collider so the clicked firework cannot be picked again.
            Owner.GetComponent<BoxCollider>().enabled = false;
            // The & 31 keeps the shift within an int's 32 bits. For example, dataIdx 2 sets the
            // bit worth 4.
            diggingStates |= 1 << (dataIdx & 31);

            base.Fsm.Event(digEvent);
        }

        base.Finish();
    }
}

public class BanPhaoHoaInitScreen12 : BanPhaoHoaActionBase
{
    public override void OnEnter()
    {
        base.OnEnter();

        // The counters are static and outlive a round, so this must run before the first shot or
        // old values would carry over.
        totalDigged = 0;
        dataIdx = 0;
        diggingStates = 0;
        count = 0;
        callWS = false;

        base.Finish();
    }
}

public class BanPhaoHoaShow : BanPhaoHoaActionBase
{
    public enum TypePhao
    {
        Phao1,
        Phao2,
        Phao3,
        Phao4,
        Phao5
    }

    /// <summary>
    /// Selects which of the five centre value labels this instance drives.
    /// </summary>
    public TypePhao Type;
    protected const int STAGE_PROCESS_DATA = 0;
    protected const int STAGE_PLAY_VALUE_EFFECT = 1;
    protected const int STAGE_PLAY_UPDATE_MONEY = 2;
    protected const int STAGE_END = 3;

    /// <summary>
    /// Per instance, unlike the static counters. Each entry runs one stage and finishes, and the
    /// FSM enters again after the effect events to run the next stage.
    /// </summary>
    protected int stage;

    [RequiredField]
    public AudioClip bonusShootClip;

    [RequiredField]
    public AudioClip bonusFailClip;

    [CheckForComponent(typeof(UILabelIncrement))]
    [RequiredField]
    public UILabelIncrement valueText;

    [RequiredField]
    public FsmEvent failEffectEvent;

    [RequiredField]
    public FsmEvent shootEffectEvent;

    [RequiredField]
    public FsmEvent valueEffectEvent;

    [RequiredField]
    public FsmEvent resultEvent;

    [RequiredField]
    public FsmEvent doneEvent;

    [RequiredField]
    public FsmEventTarget updateMoneyTarget;

    [RequiredField]
    public FsmEvent updateMoneyEvent;

    protected int itemId;
    protected int toValue;
    protected int digValue;
    protected int _dataIdx;
    protected int _remainingTimes;
    protected int _multiplier;

    private UILabelIncrement valueTextCenter;
    private Animator animatorTextCenter;

    public override void OnEnter()
    {
        base.OnEnter();

        GameObject valueObject = null;
        // The centre label is found by a fixed scene path on every entry. If the object is absent,
        // GetComponent is called on null and throws.
        switch (Type)
        {
            case TypePhao.Phao1:
                valueObject = GameObject.Find("VQS/Camera-score/Panel/Label - Value 1");
                valueTextCenter = valueObject.GetComponent<UILabelIncrement>();
                animatorTextCenter = valueObject.GetComponent<Animator>();
                break;
            case TypePhao.Phao2:
                valueObject = GameObject.Find("VQS/Camera-score/Panel/Label - Value 2");
                valueTextCenter = valueObject.GetComponent<UILabelIncrement>();
                animatorTextCenter = valueObject.GetComponent<Animator>();
                break;
            case TypePhao.Phao3:
                valueObject = GameObject.Find("VQS/Camera-score/Panel/Label - Value 3");
                valueTextCenter = valueObject.GetComponent<UILabelIncrement>();
                animatorTextCenter = valueObject.GetComponent<Animator>();
                break;
            case TypePhao.Phao4:
                valueObject = GameObject.Find("VQS/Camera-score/Panel/Label - Value 4");
                valueTextCenter = valueObject.GetComponent<UILabelIncrement>();
                animatorTextCenter = valueObject.GetComponent<Animator>();
                break;
            case TypePhao.Phao5:
                valueObject = GameObject.Find("VQS/Camera-score/Panel/Label - Value 5");
                valueTextCenter = valueObject.GetComponent<UILabelIncrement>();
                animatorTextCenter = valueObject.GetComponent<Animator>();
                break;
        }

        switch (stage)
        {
            case STAGE_PROCESS_DATA:
                // Once four shots are taken, later entries at this stage return at once.
                if (count >= 4) return;
                count++; ;

                // The shared index is copied to _dataIdx before it advances, so the bit cleared
                // below is the one Check set for this shot.
                itemId = int.Parse(gameState.spinResult.bonusGameInfo.data[dataIdx].ToString());
                _dataIdx = dataIdx;
                _multiplier = gameState.spinResult.bonusGameInfo.multiplier;
                dataIdx++;

                // Must follow the multiplier read above, since SetValueText multiplies by
                // _multiplier.
                SetValueText(itemId);

                // Clearing this shot's bit lets Check start the next one.
                diggingStates &= ~(1 << (_dataIdx & 31));

                stage = STAGE_PLAY_VALUE_EFFECT;
                // An item of 0 is a failed shot. Setting count to 4 makes this shot's money stage
                // end the round.
                if (itemId != 0)
                {
                    AudioSource.PlayClipAtPoint(bonusShootClip, Owner.transform.position);
                    base.Fsm.Event(shootEffectEvent);
                }
                else
                {
                    count = 4;
                    AudioSource.PlayClipAtPoint(bonusFailClip, Owner.transform.position);
                    base.Fsm.Event(failEffectEvent);
                }
                break;

            case STAGE_PLAY_VALUE_EFFECT:
                if (itemId != 0)
                {
                    animatorTextCenter.Play("show Value");
                }
                base.Fsm.Event(valueEffectEvent);
                stage = STAGE_PLAY_UPDATE_MONEY;
                break;

            case STAGE_PLAY_UPDATE_MONEY:
                // Both labels animate to the multiplied value, while the chips added are the full
                // digValue.
                valueText.TweenValue(toValue);
                valueTextCenter.TweenValue(toValue);
                gameState.userInfo.chipsBonus += digValue;
                PlayerPrefs.SetInt("free/chips", (int)(gameState.userInfo.chipsBonus));
                base.Fsm.Event(updateMoneyTarget, updateMoneyEvent);

                totalDigged += digValue;

                // With shots left, the stage returns to data and doneEvent fires. After the last
                // shot, the first pass sends resultEvent and leaves the stage here. The next entry
                // runs this stage again and takes the else branch, which resets the stage and
                // sends doneEvent.
                if (count < 4)
                {
                    stage = STAGE_PROCESS_DATA;
                    base.Fsm.Event(doneEvent);
                }
                else
                {
                    if (!callWS)
                    {
                        callWS = true;
                        base.Fsm.Event(resultEvent);
                    }
                    else
                    {
                        stage = STAGE_PROCESS_DATA;
                        base.Fsm.Event(doneEvent);
                    }
                }
                break;

            case STAGE_END:
                base.Fsm.Event(resultEvent);
                break;
        }

        base.Finish();
    }

    /// <summary>
    /// For bets of 1000 and up the label is in thousands with a K suffix. With item 5, bet 2000 and
    /// multiplier 3, it shows 10K, tweens to 30 and credits 30000. With bet 100 it shows 500,
    /// tweens to 1500 and credits 1500. Integer division drops remainders, so item 1 at bet 1500
    /// shows 1K.
    /// </summary>
    protected void SetValueText(int itemId)
    {
        int bet = gameState.roomInfo[gameState.roomId].bet;

        if (bet >= 1000)
        {
            int newValue = itemId * bet / 1000;
            toValue = newValue * _multiplier;

            valueText.surfix = "K";
            valueText.SetValue(newValue);

            valueTextCenter.surfix = "K";
            valueTextCenter.SetValue(newValue);
        }
        else
        {
            int newValue = itemId * bet;
            toValue = newValue * _multiplier;

            valueTextCenter.SetValue(newValue);
            valueText.SetValue(newValue);
        }

        digValue = itemId * bet * _multiplier;
    }
}

public class BanPhaoUpdateResult : BanPhaoHoaActionBase
{
    [RequiredField]
    [CheckForComponent(typeof(UILabel))]
    public FsmGameObject resultText;

    public override void OnEnter()
    {
        base.OnEnter();

        // Fills the label only while it is empty, so text already set stays.
        if (resultText.Value.GetComponent<UILabel>().text == string.Empty)
            resultText.Value.GetComponent<UILabel>().text = GameState.FormatLong(totalDigged);

        base.Finish();
    }
}
