/*
 * Runs one pick of a dig bonus game as a PlayMaker action that is entered several times. Each
 * entry does one step and saves its place in stage. The first entry reads the picked item from the
 * spin result's bonus data and fires the web service event. Later entries apply the item to the
 * multiplier, remaining turns and digging bit mask, fire effect events, and then credit the chips.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class HaiDaoShow : HaiDaoActionBase {
  protected const int ITEM_KEY = 1;
  protected const int ITEM_LUCK = 2;
  protected const int ITEM_X4 = 4;

  protected const int STAGE_CALL_WS = 5;
  protected const int STAGE_PROCESS_DATA = 0;
  protected const int STAGE_SHOW_LUCKY_BOARD = 1;
  protected const int STAGE_PLAY_UPDATE_LUCK = 2;
  protected const int STAGE_PLAY_VALUE_EFFECT = 3;
  protected const int STAGE_PLAY_UPDATE_MONEY = 4;
  protected const int STAGE_PLAY_UPDATE_X = 6;
  protected const int STAGE_PLAY_VALUE_EFFECT_X = 7;

  [RequiredField]
  public AudioClip bonusPickClip;
  [RequiredField]
  [CheckForComponent(typeof(UILabelIncrement))]
  public UILabelIncrement valueText;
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
  public FsmEvent backToInitEvent;
  [RequiredField]
  public FsmEventTarget updateMoneyTarget;
  [RequiredField]
  public FsmEvent updateMoneyEvent;

  protected int itemId;
  /// <summary>
  /// Kept across entries and reset to STAGE_CALL_WS after the last step, so the next pick starts
  /// over.
  /// </summary>
  protected int stage = STAGE_CALL_WS;
  protected int toValue;
  protected int digValue;

  /// <summary>
  /// Copies taken for the current pick: the item's data position, plus turns and multiplier already
  /// adjusted for it, so timesText can change before the shared values do.
  /// </summary>
  protected int _dataIdx;
  protected int _remainingTimes;
  protected int _multiplier;

  public override void OnEnter() {
    base.OnEnter();
    
    switch (stage) {
    case STAGE_CALL_WS:
      itemId = int.Parse(gameState.spinResult.bonusGameInfo.data[dataIdx].ToString());
      _dataIdx = dataIdx;
      _remainingTimes = remainingTimes;
      _multiplier = gameState.spinResult.bonusGameInfo.multiplier;
      toValue = 0;
      digValue = 0;
      // A key raises the multiplier without using a turn, and every other item costs one turn.
      // Only the copies change here, and STAGE_PROCESS_DATA later updates the shared values.
      if (itemId == ITEM_KEY) {
        _multiplier++;
      } else {
        _remainingTimes--;
      }
      timesText.text = _remainingTimes.ToString();
      dataIdx++;

      Fsm.Event(webserviceEvent);
      stage = STAGE_PROCESS_DATA;
      break;
    case STAGE_PROCESS_DATA:
      Transform tf = Owner.transform;
      if (itemId == ITEM_KEY) {
        gameState.spinResult.bonusGameInfo.multiplier++;
        valueText.SetValueText("+1");

        AudioSource.PlayClipAtPoint(bonusPickClip, Owner.transform.position);
        diggingStates &= ~(1 << _dataIdx);
        stage = STAGE_PLAY_VALUE_EFFECT_X;
      }
      else if (itemId == ITEM_LUCK) {
        remainingTimes--;
        // A luck item's amount is in the next data entry. With dataIdx 3 the item is data[3] and
        // the amount is data[4], and dataIdx ends at 5.
        SetValueText(int.Parse(gameState.spinResult.bonusGameInfo.data[_dataIdx+1].ToString()));
        dataIdx++;

        diggingStates &= ~(1 << _dataIdx);
        stage = STAGE_PLAY_VALUE_EFFECT;
      }
      else if (itemId == ITEM_X4) {
        remainingTimes--;
        // An X4 item uses its own id, 4, as the amount.
        SetValueText(itemId);

        diggingStates &= ~(1 << _dataIdx);
        stage = STAGE_PLAY_VALUE_EFFECT;
      }

      // If the id is not 1, 2 or 4, stage stays unchanged and the next entry repeats this case.
      Fsm.Event(digEffectEvent);
      break;
    case STAGE_SHOW_LUCKY_BOARD:
      luckyBoard.Value.SetActive(true);
      stage = STAGE_PLAY_UPDATE_LUCK;
      break;
    case STAGE_PLAY_UPDATE_LUCK:
      SetValueText(int.Parse(gameState.spinResult.bonusGameInfo.data[_dataIdx+1].ToString()));
      Fsm.Event(valueEffectEvent);
      diggingStates &= ~(1 << _dataIdx);
      
      stage = STAGE_PLAY_UPDATE_MONEY;
      break;
    case STAGE_PLAY_VALUE_EFFECT:
      Fsm.Event(valueEffectEvent);
      
      stage = STAGE_PLAY_UPDATE_MONEY;
      break;
    case STAGE_PLAY_VALUE_EFFECT_X:
      Fsm.Event(valueEffectEvent);
      
      stage = STAGE_PLAY_UPDATE_X;
      break;
    case STAGE_PLAY_UPDATE_MONEY:
      multiplierText.text = "X" + gameState.spinResult.bonusGameInfo.multiplier.ToString();

      valueText.TweenValue(toValue);
      // digValue is in whole chips, not the K-scaled label value.
      gameState.userInfo.chipsBonus += digValue;
      PlayerPrefs.SetInt("free/chips", (int)gameState.userInfo.chipsBonus);
      Fsm.Event(updateMoneyTarget, updateMoneyEvent);
      totalDigged += digValue;

      if (_remainingTimes == 0) {
        stage = STAGE_CALL_WS;
        Fsm.Event(resultEvent);
      } else {
        stage = STAGE_CALL_WS;
        Fsm.Event(backToInitEvent);
      }
      break;
    case STAGE_PLAY_UPDATE_X:
      multiplierText.text = "X" + gameState.spinResult.bonusGameInfo.multiplier.ToString();

      // digValue is 0 for a key, because STAGE_CALL_WS reset it and the key path never calls
      // SetValueText.
      totalDigged += digValue;

      if (_remainingTimes == 0) {
        stage = STAGE_CALL_WS;
        Fsm.Event(resultEvent);
      } else {
        stage = STAGE_CALL_WS;
        Fsm.Event(backToInitEvent);
      }
      break;
    }
    
    Finish();
  }

  /// <summary>
  /// Example: bet 2000, amount 50 and _multiplier 3 give label 100 with suffix K, toValue 300 and
  /// digValue 300000. Bet 500 gives label 25000, with toValue and digValue both 75000. Integer
  /// division makes bet 1500 with amount 1 show 1.
  /// </summary>
  protected void SetValueText(int itemId) {
    int bet = gameState.roomInfo[gameState.roomId].bet;
    if (bet >= 1000) {
      int assetValue = itemId * bet / 1000;
      toValue = assetValue * _multiplier;
      valueText.surfix = "K";
      valueText.SetValue(assetValue);
    } else {
      int assetValue = itemId * bet;
      toValue = assetValue * _multiplier;
      valueText.surfix = string.Empty;
      valueText.SetValue(assetValue);
    }
    digValue = itemId * bet * _multiplier;
  }
}
