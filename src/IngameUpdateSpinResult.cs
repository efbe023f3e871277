using System;
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Machine")]
public class IngameUpdateSpinResult : ActionBase
{
	// Refer to Win Amount
	[CheckForComponent(typeof(UILabelIncrement))]
	[RequiredField]
	public UILabelIncrement winLabel;
	
	// Refer to Money
	[CheckForComponent(typeof(UILabelIncrement))]
	[RequiredField]
	public UILabelIncrement moneyLabel;
	
	// Refer to Jackpot
	[CheckForComponent(typeof(UILabelIncrement))]
	[RequiredField]
	public UILabelIncrement jackpotLabel;
	
	// Refer to Free Spins
	[CheckForComponent(typeof(PlayMakerFSM))]
	[RequiredField]
	public PlayMakerFSM freeSpinCount;
	
	// Reference to Double Down button
	[RequiredField]
	public UIButton doubleDown;
	
	// Reference to Double Down big button (on result board)
	[RequiredField]
	public UIButton doubleDownBig;

	// Reference to Double Down text
	[RequiredField]
	public UILabel winText;
	
	// Reference to Double Down text object
	[RequiredField]
	public GameObject doubleDownTextObj;
	
	[RequiredField]
	public UILabel doubleDownText;
	
	[RequiredField]
	public Animator doubleDownAnimator;	
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		// The win counter always tweens up from 0, while the money counter tweens from whatever
		// value it currently shows.
		winLabel.TweenValue(0, gameState.spinResult.winChips);
		moneyLabel.TweenValue(gameState.userInfo.chips);
		
		// The free spin counter is hidden only once free spins have been played and none remain.
		if(ActionBase.freeSpinDone > 0 && gameState.userInfo.freeSpins == 0)
		{
			freeSpinCount.Fsm.Event("MACHINE / Hide Free Spin Counter");
		}

		// The double-down offer appears only on a manual spin that won chips, with no bonus game,
		// no free spins awarded and none played in this sequence; otherwise it is hidden and
		// disabled.
		if(!gameState.isAutoSpin && gameState.spinResult.winChips > 0 && gameState.spinResult.bonusGameInfo == null && ActionBase.freeSpinDone == 0 && gameState.spinResult.freeSpins == 0)
        {
			doubleDownTextObj.SetActive(true);
			doubleDown.isEnabled = true;
			// The offered amount is the win times 16, so a 2,500 win shows 40,000.
			doubleDownText.text = "ĂN " + GameState.FormatLong(gameState.spinResult.winChips * 16);
			
		}
		else
		{
			doubleDownTextObj.SetActive(false);
			doubleDown.isEnabled = false;
		}
		
		Finish();
	}
}
