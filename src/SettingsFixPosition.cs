/*
 * Places itemToSet at one of two anchor objects, depending on whether in-app purchase is enabled.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SettingsFixPosition : ActionBase {
    public FsmGameObject itemToSet;
    public FsmGameObject itemDict;
    public FsmGameObject itemDictAndroid;
    public FsmGameObject itemCharge;
    public override void OnEnter() {
        base.OnEnter();
        if (!gameState.enableIAP)
        {
            itemToSet.Value.transform.position = itemDict.Value.transform.position;
            // Only when in-app purchase is off is the charge item also moved, to 10 units above
            // its parent's origin in local space.
            itemCharge.Value.transform.localPosition = new Vector3(0, 10, 0);
        }
        else {
            itemToSet.Value.transform.position = itemDictAndroid.Value.transform.position;
        }
        Finish();
    }
}
