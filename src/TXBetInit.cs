/*
 * Starts a betting round by clearing the bet count, placed chips and side choice. It sets the
 * slider range labels from 0 to the user's current chips, blanks both side totals and shows both
 * bet buttons.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXBetInit : TXActionBase {
	
	[RequiredField]
	public UILabel lbMin;
	
	[RequiredField]
	public UILabel lbMax;
	
	[RequiredField]
	public UILabel lbTotalBetTai;
	
	[RequiredField]
	public UILabel lbTotalBetXiu;
	
	[RequiredField]
	public UILabel lbDetail;
	
	[RequiredField]
	public UISlider slider;
    public GameObject objBetTai;
    public GameObject objBetXiu;
	
	public override void OnEnter()
	{
		taixiuBet.times = 0;
		taixiuBet.chip = 0;
		// -1 marks no side chosen; TXBetSelect later sets 1 or 0.
		taixiuBet.option = -1;
		
		lbMin.text = "0";
		
		lbMax.text = GameState.FormatLong(gameState.userInfo.chips);

		lbDetail.text = "0";
		
		lbTotalBetTai.text = string.Empty;
		
		lbTotalBetXiu.text = string.Empty;

		slider.value = 0;

        objBetTai.SetActive(true);
        objBetXiu.SetActive(true);
		
		Finish();
	}
}
