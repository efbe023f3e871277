/*
 * Puts the UI into its spinning state at the start of a spin. It shows the remaining free spins,
 * or else tweens the money label down by the total bet. It then disables the spin, bet and
 * double-down controls, sets gameState.isSpinning and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameStartSpin12 : ActionBase 
{
	[CheckForComponent(typeof(UILabelIncrement))]
	[RequiredField]
	public UILabelIncrement moneyLabel;
	
	[RequiredField]
	public FsmGameObject spinButton;
	
	[RequiredField]
	public FsmGameObject DoubleDownText;
	
	[RequiredField]
	public FsmGameObject DoubleDownButton;
	
	[RequiredField]
	public FsmGameObject betLines;
	
	[RequiredField]
	public FsmGameObject autoSpin;
	
	[RequiredField]
	public FsmGameObject freeSpinCount;
	
	[RequiredField]
	public Animator doubleDownAnimator;
	
	protected UIButton spin;
	protected UIButton bet;
	protected UIButton auto;
	
	protected UIButton doubledown;
	
	protected GameObject freeCount;
	protected UILabel freeCountText;

	#region Actions Callback
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		if(spin == null)
		{
			freeCount = freeSpinCount.Value;
			freeCountText = freeCount.transform.FindChild("Offset - freespin count/FreeCount Label").GetComponent<UILabel>();
			spin = spinButton.Value.GetComponent<UIButton>();
			doubledown = DoubleDownButton.Value.GetComponent<UIButton>() ;
			bet = betLines.Value.GetComponent<UIButton>();
			auto = autoSpin.Value.GetComponent<UIButton>();
		}

		if(gameState.userInfo.freeSpins > 0) 
		{
			// The count shown is one less because this spin uses one: with 5 free spins, the label
			// reads 4.
			freeCountText.text = "QUAY MIỄN PHÍ: " + (gameState.userInfo.freeSpins - 1);
			// freeSpinDone grows with each free spin; it shows the counter only on the first one
			// and keeps auto spin disabled after that.
			if(freeSpinDone == 0)
			{
				freeCount.SetActive(true);
			}
			freeSpinDone++;
		}
		else
		{
			// Total stake is the room bet times the number of bet lines, so a bet of 100 on 20
			// lines lowers the shown chips by 2000.
			moneyLabel.TweenValue(gameState.userInfo.chips - gameState.roomInfo[gameState.roomId].bet * gameState.betLines.Count);
		}
		
		spin.isEnabled = false;
		bet.isEnabled = false;

		DoubleDownText.Value.SetActive(false);
		doubledown.isEnabled = false;

		auto.isEnabled = (gameState.isAutoSpin) && (freeSpinDone == 0);

		
		gameState.isSpinning = true;
		Finish();
	}
	

	#endregion
	
}
