/*
 * Opens the screen named by the current event's string data under the owner. On first use it
 * instantiates the Resources prefab; later it reactivates the existing clone. It then pushes the
 * screen onto a static stack shared by every instance.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;
using System.Collections.Generic;

[ActionCategory("Main")]
public class MainCreateScreen : FsmStateAction
{
	[HideInInspector]
	public static Stack<GameObject> screenStack = new Stack<GameObject>();

	protected Transform transform;
	
	public override void OnEnter()
	{
		base.OnEnter();
		if(transform == null)
		{
			transform = Owner.transform;
		}
		
		// Unity names an instantiated copy with a (Clone) suffix, so this finds an earlier
		// instance of the same prefab.
		Transform childTransform = transform.Find(Fsm.EventData.StringData + "(Clone)");
		if(childTransform == null)
		{
			GameObject tempChildInstance = UnityEngine.Object.Instantiate(Resources.Load(Fsm.EventData.StringData)) as GameObject;
			childTransform = tempChildInstance.transform;
			childTransform.parent = transform;
			childTransform.localPosition = Vector3.zero;
			Vector3 newScale = new Vector3(1f, 1f, 1f);
			childTransform.localScale = newScale;
			tempChildInstance.SetActive(true);
		}
		else
		{
			childTransform.gameObject.SetActive(true);
		}
		
		screenStack.Push(childTransform.gameObject);
		
		Finish();
	}
}
