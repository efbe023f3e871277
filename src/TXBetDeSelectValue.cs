/*
 * Clears the pending bet amount in lastChip and resets the slider and its label to zero, then
 * shows only the already placed chip total on the chosen side's label.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXBetDeSelectValue : TXActionBase {
	
	[RequiredField]
	public UILabel lbTaiValue;
	
	[RequiredField]
	public UILabel lbXiuValue;
	
	[RequiredField]
	public UISlider slider;
	
	[RequiredField]
	public UILabel lbBetSlider;
	
	public override void OnEnter()
	{
		taixiuBet.lastChip = 0;
		
		slider.value = 0;
		
		lbBetSlider.text = "0";
		
		// Option 1 writes the Tai label; any other option, including -1, writes the Xiu label.
		if (taixiuBet.option == 1) {
			lbTaiValue.text = GameState.FormatLong(taixiuBet.chip);
		}
		else {
			lbXiuValue.text = GameState.FormatLong(taixiuBet.chip);
		}
		
		Finish();
	}
}
