/*
 * Tweens the attached label from the amount it currently shows to the last win, then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SLKUpdateBetDoubleDownChip : ActionBase {
    [RequiredField]
    public UILabelIncrement ObjTween;

    public override void OnEnter() {
        base.OnEnter();
        // Dots are stripped before parsing because the label shows grouped digits, e.g. "1.500"
        // becomes "1500" and parses as 1500.
        ObjTween.TweenValue(int.Parse(ObjTween.gameObject.GetComponent<UILabel>().text.Replace(".", string.Empty)), gameState.lastWinChip);
        Finish();
    }
}
