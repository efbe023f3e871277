/*
 * Instantiates each prefab named in initScreens from Resources, in array order. Each copy is
 * parented under the owner at local origin with unit scale.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class IngameInitSubscreen : IngameActionBase
{
    [RequiredField]
    public FsmString[] initScreens;
    
    public override void OnEnter()
    {
        base.OnEnter();

        Transform parent = Owner.transform;
        Transform newScreen;
        for (int i = 0; i < initScreens.Length; i++)
        {
            GameObject objScreen = Object.Instantiate(Resources.Load(initScreens[i].Value)) as GameObject;
            newScreen = objScreen.transform;
            // Setting parent keeps the world transform, so local position and scale are reset
            // afterwards to sit the screen at the owner's origin.
            newScreen.parent = parent;
            newScreen.localPosition = Vector3.zero;
            Vector3 newScreenScale = new Vector3(1.0F, 1.0F, 1.0F); // Normalize scale to 1, 1, 1
            newScreen.localScale = newScreenScale;
        }
        
        Finish();
    }
}
