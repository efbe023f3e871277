/*
 * Hides the item when in-app purchase is disabled and the item is active. Any objects below it are
 * shifted to close the gap.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SettingsHideMenu : ActionBase {
    public FsmGameObject itemToHide;
    public FsmGameObject[] belowObjects;

    public override void OnEnter() {
        base.OnEnter();
        if (!gameState.enableIAP && itemToHide.Value.gameObject.activeSelf) {
            if (belowObjects.Length > 0) {
                // The gap is the world y distance from the item to the first below object. For
                // example, the item at y 2 and the first below at y 1.5 gives 0.5, and each below
                // object is translated by 0.5 along its own y axis.
                var deltaY = itemToHide.Value.transform.position.y - belowObjects[0].Value.transform.position.y;

                itemToHide.Value.gameObject.SetActive(false);

                for (int i = 0; i < belowObjects.Length; i++) {
                    belowObjects[i].Value.transform.Translate(0, deltaY, 0);
                }

            } else {
                itemToHide.Value.gameObject.SetActive(false);
            }
        }
        Finish();
    }
}
