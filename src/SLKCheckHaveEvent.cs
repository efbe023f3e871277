/*
 * When the PlayerPrefs key haveEvent equals 1, clones the eventScreen prefab under
 * VQS/Camera-gui/Anchor at zero local position and unit scale. Any other value, including an unset
 * key (0), does nothing.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SLKCheckHaveEvent : ActionBase
{
    [ActionSection("Kết quả")]
    [RequiredField]
    public FsmGameObject eventScreen;
    
    public override void OnEnter()
    {
		base.OnEnter ();
		
		if(PlayerPrefs.GetInt("haveEvent") == 1)
		{
			GameObject eventObject;
			Transform eventTransform;
			
			eventObject = GameObject.Instantiate(eventScreen.Value) as GameObject;
			eventTransform = eventObject.transform;
			eventTransform.parent = GameObject.Find ("VQS/Camera-gui/Anchor").transform;
			eventTransform.localPosition = Vector3.zero;
			eventTransform.localScale = Vector3.one;
		}
		
		Finish();
    }
}
