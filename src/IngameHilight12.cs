/*
 * Shows the owner's bg-hilight child and starts its highlight. It plays the child's sprite
 * animation when its IconFrame is enabled, or else the owner's SlotHilight12 clip, stopping any
 * other clips.
 */
using HutongGames.PlayMaker;
using UnityEngine;

/*
 * INGAME HILIGHT
 */

public class IngameHilight12 : ActionBase
{
    public override void OnEnter()
    {
        base.OnEnter();

		GameObject hilightSlot = Owner.gameObject.transform.Find("bg-hilight").gameObject;
		UISprite hilightSprite = hilightSlot.GetComponent<UISprite>();
		UISpriteAnimation hilightAnimation = hilightSlot.GetComponent<UISpriteAnimation>();
		bool hilightFramesActive = hilightSlot.GetComponent<IconFrame>().enabled;
		hilightSlot.SetActive(true);
		if(hilightFramesActive)
		{
		hilightAnimation.enabled = true;
 		hilightAnimation.Play();
		}else
		{
		Owner.gameObject.GetComponent<Animation>().Play("SlotHilight12", PlayMode.StopAll);
		}
        Finish();
    }
}
