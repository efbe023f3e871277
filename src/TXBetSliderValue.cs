/*
 * Turns the slider position into a pending chip amount and shows it. This runs once, or every
 * frame while the state is active when everyFrame is set, so dragging updates the labels live.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXBetSliderValue : TXActionBase
{
	[Tooltip("When true, runs on every frame")]
	public bool everyFrame;
	
	[RequiredField]
	public UILabel lbTaiValue;
	
	[RequiredField]
	public UILabel lbXiuValue;
	
	[RequiredField]
	public UISlider slider;
	
	[RequiredField]
	public UILabel lbBetSlider;
	
	public override void Reset()
	{
		everyFrame = false;
	}

	public override void OnEnter()
	{
		DoGetSliderValue();
		
		if(!everyFrame)
		{
			Finish();
		}
	}

	public override void OnUpdate()
	{
		DoGetSliderValue();
	}

	public void DoGetSliderValue()
	{
		// Example: a slider at 0.25 with 2000 chips gives 500, rounded to the nearest int.
		taixiuBet.lastChip = Mathf.RoundToInt(gameState.userInfo.chips * slider.value);
		
		lbBetSlider.text = GameState.FormatLong(taixiuBet.lastChip);
		
		// Unlike the button step, no side label changes while option is still -1.
		if (taixiuBet.option == 1) {
			lbTaiValue.text = GameState.FormatLong(taixiuBet.chip + taixiuBet.lastChip);
		}
		else if(taixiuBet.option == 0) {
			lbXiuValue.text = GameState.FormatLong(taixiuBet.chip + taixiuBet.lastChip);
		}
	}
}
