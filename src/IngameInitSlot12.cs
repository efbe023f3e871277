/*
 * Resets one slot cell: hides its bg-hilight child if present and shows its icon with a random
 * sprite.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

/*
 * INGAME INIT VALUE
 */

public class IngameInitSlot12 : ActionBase
{
    public override void OnEnter()
    {
        base.OnEnter();

        Transform slot = Owner.gameObject.transform;
        if (slot.Find("bg-hilight") != null)
			((Component)slot.Find("bg-hilight")).gameObject.SetActive(false);
		((Component)slot.Find("icon")).gameObject.SetActive(true);
        // The integer overload excludes the upper bound, giving 1 to 12, and the number is used as
        // the sprite name.
        int value = UnityEngine.Random.Range(1, 13);
		UISprite icon = ((Component)slot.Find("icon")).gameObject.GetComponent<UISprite>();
		icon.spriteName = value.ToString();
		icon.MakePixelPerfect();
 

        base.Finish();
    }
}
