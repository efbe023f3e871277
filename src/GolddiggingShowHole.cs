/*
 * Drives one gold digging hole through staged state entries. Stage 5 reads the hole's item,
 * updates the shown count and asks for the web service. The next stage reveals the icon. Luck
 * holes open the lucky board and later show the picked value, and gold shows its value. The last
 * stage tweens the win, adds it to chipsBonus and, after the final dig, sends resultEvent.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class GolddiggingShowHole : GolddiggingActionBase
{
	/// <summary>
	/// Item codes from the bonus data: 1 is a key that raises the multiplier, 2 opens the lucky
	/// board, and 4 is gold worth four times the bet.
	/// </summary>
	protected const int ITEM_KEY = 1;

	protected const int ITEM_LUCK = 2;

	protected const int ITEM_X4 = 4;

	protected const int STAGE_CALL_WS = 5;

	protected const int STAGE_PROCESS_DATA = 0;

	protected const int STAGE_SHOW_LUCKY_BOARD = 1;

	protected const int STAGE_PLAY_UPDATE_LUCK = 2;

	protected const int STAGE_PLAY_VALUE_EFFECT = 3;

	protected const int STAGE_PLAY_UPDATE_MONEY = 4;

	[RequiredField]
	[CheckForComponent(typeof(UILabelIncrement))]
	public UILabelIncrement valueText;

	[RequiredField]
	public FsmGameObject luckyBoard;

	[RequiredField]
	public FsmEvent webserviceEvent;

	[RequiredField]
	public FsmEvent digEffectEvent;

	[RequiredField]
	public FsmEvent valueEffectEvent;

	[RequiredField]
	public FsmEvent resultEvent;

	[RequiredField]
	public FsmEventTarget updateMoneyTarget;

	[RequiredField]
	public FsmEvent updateMoneyEvent;

	protected int itemId;

	protected int toValue;

	protected int digValue;

	/// <summary>
	/// Snapshots taken in stage 5, so the later stages of this hole keep its own data index,
	/// remaining count and multiplier after the shared values move on.
	/// </summary>
	protected int _dataIdx;

	protected int _remainingTimes;

	protected int _multiplier;

	/// <summary>
	/// Each OnEnter runs one stage and sets the next, so the owning FSM re-enters this action to
	/// advance. Order: 5 → 0 → (1 → 2 | 3) → 4, then 5 again for the next dig.
	/// </summary>
	protected int stage = 5;

	public override void OnEnter()
	{
		base.OnEnter();
		switch (stage)
		{
		case 5:
		{
			itemId = int.Parse(gameState.spinResult.bonusGameInfo.data[dataIdx].ToString());
			_dataIdx = dataIdx;
			_remainingTimes = remainingTimes;
			_multiplier = gameState.spinResult.bonusGameInfo.multiplier;
			toValue = 0;
			digValue = 0;
			// The count shown here is computed ahead of time: a key adds a multiplier step instead
			// of using up a dig.
			if (itemId == 1)
			{
				_multiplier++;
			}
			else
			{
				_remainingTimes--;
			}
			timesText.text = _remainingTimes.ToString();
			dataIdx++;
			base.Fsm.Event(webserviceEvent);
			stage = 0;
			break;
		}
		case 0:
		{
			Transform transform = base.Owner.transform;
			if (itemId == 1)
			{
				transform.Find("icon/key").gameObject.SetActive(true);
				gameState.spinResult.bonusGameInfo.multiplier++;
				// Clearing this bit lets GolddiggingCheckHole start another dig; a luck hole
				// clears its bit only in stage 2, after the lucky board.
				diggingStates &= ~(1 << (_dataIdx & 0x1F));
				stage = 4;
			}
			else if (itemId == 2)
			{
				transform.Find("icon/luck").gameObject.SetActive(true);
				remainingTimes--;
				// Stored so that GolddiggingUpdateLuck can send its event to this hole's FSM.
				luckyHoleFsm = base.Fsm;
				stage = 1;
			}
			else if (itemId == 4)
			{
				transform.Find("icon/gold").gameObject.SetActive(true);
				remainingTimes--;
				SetValueText(itemId);
				diggingStates &= ~(1 << (_dataIdx & 0x1F));
				stage = 3;
			}
			base.Fsm.Event(digEffectEvent);
			break;
		}
		case 1:
			luckyBoard.Value.SetActive(true);
			stage = 2;
			break;
		case 2:
			// The lucky value is in the data entry right after the hole's own item.
			SetValueText(int.Parse(gameState.spinResult.bonusGameInfo.data[_dataIdx + 1].ToString()));
			base.Fsm.Event(valueEffectEvent);
			diggingStates &= ~(1 << (_dataIdx & 0x1F));
			stage = 4;
			break;
		case 3:
			base.Fsm.Event(valueEffectEvent);
			stage = 4;
			break;
		case 4:
			multiplierText.text = "X" + gameState.spinResult.bonusGameInfo.multiplier;
			valueText.TweenValue(toValue);
			// The key path never calls SetValueText, so digValue stays at the zero set in stage 5.
			gameState.userInfo.chipsBonus += digValue;
			UnityEngine.PlayerPrefs.SetInt("free/chips", (int)gameState.userInfo.chipsBonus);
			base.Fsm.Event(updateMoneyTarget, updateMoneyEvent);
			totalDigged += digValue;
			// Uses the snapshot, so the result is sent after the dig that brought the count to
			// zero.
			if (_remainingTimes == 0)
			{
				base.Fsm.Event(resultEvent);
			}
			stage = 5;
			break;
		}
		Finish();
	}

	/// <summary>
	/// Example: bet 2000, item 4 and multiplier 3 give label 8 with "K", tween target 24 and
	/// digValue 24000; bet 500 gives 2000, 6000 and 6000.
	/// </summary>
	protected void SetValueText(int itemId)
	{
		int bet = gameState.roomInfo[gameState.roomId].bet;
		if (bet >= 1000)
		{
			int num = itemId * bet / 1000;
			toValue = num * _multiplier;
			valueText.surfix = "K";
			valueText.SetValue(num);
		}
		else
		{
			int num2 = itemId * bet;
			toValue = num2 * _multiplier;
			valueText.surfix = string.Empty;
			valueText.SetValue(num2);
		}
		digValue = itemId * bet * _multiplier;
	}
}
