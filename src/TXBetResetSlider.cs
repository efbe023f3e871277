/*
 * Resets the bet slider and its amount label to zero without touching the stored bet state.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXBetResetSlider : ActionBase {
	
	[RequiredField]
	public UISlider slider;
	
	[RequiredField]
	public UILabel lbBetSlider;
	
	public override void OnEnter()
	{
		slider.value = 0;
		
		lbBetSlider.text = "0";
		
		Finish();
	}
}
