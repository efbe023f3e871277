/*
 * Scrolls one reel column of four slots downward and stops it on the spin result. IngameSpinBase
 * keeps a static needStop flag for each of five columns, shared by every spin and stop action.
 * IngameStopColumn raises a column's flag, and IngameSpinColumn reads it on each FixedUpdate.
 * Slots that pass bottomLimit wrap to topLimit with random icons until the flag is raised. Then
 * three wraps write result symbols, and the next wrap of slot 0 snaps the column back and sends
 * stopEvent.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public abstract class IngameSpinBase : ActionBase
{
    protected static bool[] needStop;

    public override void Awake()
    {
        base.Awake();

        // Every Awake of any subclass replaces the shared array, clearing all five flags.
        needStop = new bool[5];
    }
}

public class IngameSpinColumn : IngameSpinBase
{
    [RequiredField]
    public FsmFloat topLimit = 662.8F;

    [RequiredField]
    public FsmFloat bottomLimit = -589.3F;

    [RequiredField]
    public FsmFloat speed = 5.0F;

    [RequiredField]
    public FsmEvent stopEvent;

    protected Transform[] transSlots;
    protected Vector3[] origins;
    protected UISprite[] spriteIcons;
    protected Vector3 topLimitPos;

    protected float fbottomLimit;
    protected float fSpeed;
    protected int colId;
    protected int setSlot;
    protected ArrayList columnData;

    public override void Awake()
    {
        base.Awake();
        // PlayMaker calls OnFixedUpdate only when this is set, so the scrolling depends on it.
        Fsm.HandleFixedUpdate = true;
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // Slots, icons and start positions are looked up once. The limit and speed values are also
        // copied only here, so later changes to those FsmFloats are not picked up.
        if (transSlots == null)
        {
            transSlots = new Transform[4];
            origins = new Vector3[4];
            spriteIcons = new UISprite[4];
            for (int i = 0; i < 4; i++)
            {
                transSlots[i] = Owner.gameObject.transform.Find("Slot " + i);
                spriteIcons[i] = transSlots[i].Find("icon").gameObject.GetComponent<UISprite>();
                origins[i] = transSlots[i].localPosition;
            }

            topLimitPos = new Vector3(transSlots[0].localPosition.x, topLimit.Value,
                                        transSlots[0].localPosition.z);

            fbottomLimit = bottomLimit.Value;
            fSpeed = speed.Value;
            // The owner is expected to be named "1" to "5", giving colId 0 to 4 to index needStop
            // and spinResult.slots.
            colId = int.Parse(Owner.name) - 1;
        }

        // setSlot counts the result symbols placed this spin and must restart at 0 each time the
        // column spins.
        setSlot = 0;
        columnData = null;
    }

    public override void OnFixedUpdate()
    {
        base.OnFixedUpdate();

        // For example, speed 5 with a 0.02 s fixed step moves each slot 0.1 down per step.
        Vector3 translatePos = Vector3.down * Time.fixedDeltaTime * fSpeed;

        for (int slotIndex = 0; slotIndex < 4; slotIndex++)
        {
            Transform t = transSlots[slotIndex];
            if (t.localPosition.y <= fbottomLimit)
            {
                if (slotIndex == 0)
                {
                    // The column stops only when slot 0 wraps after three result symbols were
                    // placed while the flag was up.
                    if (setSlot == 3 && needStop[colId])
                    {
                        // restore symbols to original positions
                        for (int i = 0; i < 4; i++)
                        {
                            // The slots snap back to their recorded start positions so the result
                            // rows line up. Icons 1 to 3 are then set from the result again, and
                            // slot 0 keeps a random icon.
                            transSlots[i].localPosition = origins[i];
                        }

                        needStop[colId] = false;
                        columnData = (ArrayList) gameState.spinResult.slots[colId];
                        for (int i = 1; i < 4; i++)
                        {
                            spriteIcons[i].spriteName = columnData[i - 1].ToString();
                        }

                        Fsm.Event(stopEvent);
                        Finish();
                        return;
                    }

                    spriteIcons[slotIndex].spriteName = Random.Range(1, 8).ToString();
                }
                else
                {
                    // While the flag is down, wrapping slots get random icons. Once it is up, the
                    // first three wraps of slots 1 to 3 take result symbols slotIndex-1 of this
                    // column, and any later wraps keep their icons.
                    if (!needStop[colId])
                    {
                        spriteIcons[slotIndex].spriteName = Random.Range(1, 8).ToString();
                    }
                    else if (setSlot < 3)
                    {
                        if (columnData == null)
                        {
                            columnData = (ArrayList) gameState.spinResult.slots[colId];
                        }
                        spriteIcons[slotIndex].spriteName = columnData[slotIndex - 1].ToString();
                        setSlot++;
                    }
                }

                // A wrapped slot jumps to the top and is still moved down by this step's
                // translation below.
                t.localPosition = topLimitPos;
            }

            t.Translate(translatePos);
        }
    }
}
