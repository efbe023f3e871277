/*
 * On state entry, deactivates each object listed in itemToHide and then finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class HideIAPAndroid : ActionBase
{
	[RequiredField]
	public FsmGameObject[] itemToHide;

	public override void OnEnter()
	{
		base.OnEnter();
		FsmGameObject[] array = itemToHide;
		foreach (FsmGameObject fsmGameObject in array)
		{
			fsmGameObject.Value.SetActive(false);
		}
		Finish();
	}
}
