/*
 * Works along x: when in-app purchase is disabled, it hides the item and shifts the listed objects
 * by the x gap to the first one.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SettingsHideMenuHorizontal : ActionBase {
    public FsmGameObject itemToHide;
    public FsmGameObject[] belowObjects;
    public override void OnEnter() {
        base.OnEnter();
        if (!gameState.enableIAP) {
            // belowObjects needs at least one entry, because element 0 sets the gap.
            var deltaX = itemToHide.Value.transform.position.x - belowObjects[0].Value.transform.position.x;
            itemToHide.Value.gameObject.SetActive(false);
            for (int i = 0; i < belowObjects.Length; i++) {
                belowObjects[i].Value.transform.Translate(deltaX, 0, 0);
            }
        }
        Finish();
    }
}
