/*
 * Hides the text object, puts it back at its fixed local position and applies the configured tint
 * and effect colours to its UILabel.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("HaiDaoActions")]
public class HaiDaoInitTextValue : FsmStateAction
{
    [RequiredField]
    public FsmGameObject textValue;

    public Color colorEffect;

    public Color colorTint;

    readonly Vector3 localPos = new Vector3(0, -198f, 0f);


    public override void OnEnter()
    {
        base.OnEnter();
        // The object is hidden here, so whichever step shows the value later has to reactivate it.
        textValue.Value.SetActive(false);
        textValue.Value.transform.localPosition = localPos;

        var textWin = textValue.Value.GetComponent<UILabel>();
        textWin.color = colorTint;
        textWin.effectColor = colorEffect;

        Finish();
    }
}
