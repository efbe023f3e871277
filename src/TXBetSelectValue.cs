/*
 * Adds a fixed chip step to the pending bet, then mirrors the new amount on the amount label, the
 * slider and the chosen side's total.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class TXBetSelectValue : TXActionBase {
	
	[RequiredField]
	public UILabel lbTaiValue;
	
	[RequiredField]
	public UILabel lbXiuValue;
	
	[RequiredField]
	public UISlider slider;
	
	[RequiredField]
	public UILabel lbBetSlider;
	
	public FsmInt betValue;
	
	public override void OnEnter()
	{
		taixiuBet.lastChip += betValue.Value;
		
		lbBetSlider.text = GameState.FormatLong(taixiuBet.lastChip);
		
		// The slider holds the pending amount as a fraction of the balance: 500 pending of 2000
		// chips gives 0.25.
		slider.value = (float)taixiuBet.lastChip / (float)gameState.userInfo.chips; 
		
		if (taixiuBet.option == 1) {
			// The side total shown is the placed chips plus the pending ones.
			lbTaiValue.text = GameState.FormatLong(taixiuBet.chip + taixiuBet.lastChip);
		}
		else {
			lbXiuValue.text = GameState.FormatLong(taixiuBet.chip + taixiuBet.lastChip);
		}
		
		Finish();
	}
}
