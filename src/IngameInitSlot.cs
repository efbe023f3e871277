/*
 * Resets one slot cell. It hides the optional highlight background, shows the icon and gives it a
 * random sprite.
 */
using UnityEngine;


public class IngameInitSlot : ActionBase
{
	public override void OnEnter ()
    {
        base.OnEnter();

        Transform t = Owner.gameObject.transform;
        // deactivate bg
        if (t.Find("bg-hilight") != null)
        {
            t.Find("bg-hilight").gameObject.SetActive(false);
        }

        // activate icon
        t.Find("icon").gameObject.SetActive(true);
        // Random.Range with ints excludes the upper bound, so the name is one of "1" to "7".
        t.Find("icon").gameObject.GetComponent<UISprite>().spriteName = Random.Range(1, 8).ToString();

        Finish();
	}
}
