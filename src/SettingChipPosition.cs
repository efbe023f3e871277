/*
 * Moves the chip object to the world position of the itemDictAndroid object and finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SettingChipPosition : FsmStateAction {
    public FsmGameObject itemDictAndroid;
    public FsmGameObject chipObj;
    public override void OnEnter() {
        chipObj.Value.transform.position = itemDictAndroid.Value.transform.position;
        Finish();
    }
}
