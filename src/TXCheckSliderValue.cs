/*
 * Sends isTrue for any slider position above zero and isFalse at zero.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXCheckSliderValue : ActionBase {
	
	[RequiredField]
	public UISlider slider;
	
	public FsmEvent isTrue;
	
	public FsmEvent isFalse;
	
	public override void OnEnter()
	{
		Fsm.Event(slider.value > 0 ? isTrue : isFalse);
		
		Finish();
	}
}
