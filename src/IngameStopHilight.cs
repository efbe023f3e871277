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
            bgHilight = Owner.transform.Find("bg-hilight").gameObject;
            icon = Owner.transform.Find("icon");
        }

        bgHilight.SetActive(false);
        // Euler of Vector3.up is a 1 degree turn around Y, not zero rotation.
        icon.localRotation = Quaternion.Euler(Vector3.up);
        icon.localScale = defaultScale.Value;

        Finish();
    }
}
