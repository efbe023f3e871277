/*
 * Compares how far the owner has moved in local space from rootPosition against distanceShow.
 * Beyond the threshold it sends isFinish, at or within it sends isContinue; 5 units away with a
 * threshold of 3 finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXCheckShowNanResult : TXActionBase {
	
	public FsmVector3 rootPosition;
	public FsmFloat distanceShow;
	public FsmEvent isFinish;
	public FsmEvent isContinue;
	
	public override void OnEnter()
	{
		float distance = Vector3.Distance(rootPosition.Value, Owner.transform.localPosition);
		
		if (distance > distanceShow.Value) {
			Fsm.Event(isFinish);
		}
		else {
			Fsm.Event(isContinue);
		}
		
		Finish();
	}
}
