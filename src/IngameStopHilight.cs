/*
 * Ends a slot's highlight. It looks up the "bg-hilight" and "icon" children once, then hides the
 * highlight, zeroes the icon's rotation and sets its scale to defaultScale.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameStopHilight : FsmStateAction
{
    protected GameObject bgHilight;
    protected Transform icon;

    [RequiredField]
    public FsmVector3 defaultScale = Vector3.one * 0.95F;

    public override void OnEnter()
    {
        base.OnEnter();

        if (bgHilight == null)
        {
            // Unlike IngameInitSlot, this requires a "bg-hilight" child to exist.
            bgHilight = Owner.transform.Find("bg-hilight").gameObject;
            icon = Owner.transform.Find("icon");
        }

        bgHilight.SetActive(false);
        icon.localRotation = Quaternion.Euler(Vector3.zero);
        icon.localScale = defaultScale.Value;

        Finish();
    }
}
