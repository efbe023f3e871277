/*
 * Pays out a bonus-game win, either by asking the server or by computing it on the device. With a
 * nonzero room id it posts the predicted bonus amount from the last spin to the "201/bonus"
 * service and, on success, credits that same amount. With room id 0 it replays the bonus pick
 * codes locally, credits the total and stores it in a preference. Both paths show the amount in
 * valueText, fire updateMoneyEvent and then successEvent, and finish.
 */
using UnityEngine;
using System.Collections;
using Procurios.Public;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class AWSPlayBonusGameAuto : AWSActionBase
{
    [RequiredField]
    public UILabel valueText;
    [RequiredField]
    public FsmEvent successEvent;
    [RequiredField]
    public FsmGameObject errorFsm;
    [RequiredField]
    public FsmEventTarget updateMoneyTarget;
    [RequiredField]
    public FsmEvent updateMoneyEvent;

    public override void OnEnter()
    {
        // Cleared first so no earlier amount stays visible while the request runs or if it fails.
        valueText.text = string.Empty;
        if (gameState.roomId != 0)
        {
            service = "201/bonus";
            var wsRoomId = GameState.ConvertRoomIdToWS(gameState.roomId);
            // The amount sent is the total AWSSpin summed from the spin's daovang picks, so this
            // request carries the value already predicted at spin time.
            var result = "{ \"userId\":\"" + gameState.userInfo.accountName + "\",\"gameId\":\"" + wsRoomId + "\",\"amount\":\"" + gameState.spinResult.preditBonusWinChips + "\" }";
            Debug.Log("send auto bonus: " + result);
            var encoding = new System.Text.UTF8Encoding();
            rawData = encoding.GetBytes(result);
            base.OnEnter();
        }
        else
        {
             // Room 0 has no server round trip: the win is rebuilt from bonusGameInfo.data, a flat
             // list of pick codes (see the CODE_PG_ constants in AWSSpin).
             int bet = gameState.roomInfo[GameState.ConvertRoomIdToWS(gameState.roomId)].bet;
            int count = 0;

            // Walk order matters: a key code raises the multiplier only for entries after it, and
            // code 2 consumes the entry that follows it, so the loop index also advances inside
            // the switch. Example with bet 50 and multiplier starting at 1: data [4, 1, 2, 10]
            // gives 50*4*1 = 200, then multiplier 2, then 50*10*2 = 1000, for a total of 1200.
            for (int i = 0; i < gameState.spinResult.bonusGameInfo.data.Count; i++)
            {
                int chips = 0;

                var item = gameState.spinResult.bonusGameInfo.data[i];
                switch (int.Parse(item.ToString()))
                {
                    case 1:
                        {
                            // This changes the shared bonusGameInfo, so the raised multiplier
                            // stays on it after this action ends.
                            gameState.spinResult.bonusGameInfo.multiplier += 1;
                            break;
                        }
                    case 4:
                        {
                            chips = bet * 4 * gameState.spinResult.bonusGameInfo.multiplier;

                            break;
                        }
                    case 2:
                        {
                            // Steps onto the entry after the chest code; its value (10, 15 or 20)
                            // becomes the prize factor, and any other value yields 0 chips.
                            i = i + 1;
                            var item2 = gameState.spinResult.bonusGameInfo.data[i];
                            switch (int.Parse(item2.ToString()))
                            {
                                case 10:
                                    {
                                        chips = bet * 10 * gameState.spinResult.bonusGameInfo.multiplier;
                                        break;
                                    }
                                case 15:
                                    {
                                        chips = bet * 15 * gameState.spinResult.bonusGameInfo.multiplier;
                                        break;
                                    }
                                case 20:
                                    {
                                        chips = bet * 20 * gameState.spinResult.bonusGameInfo.multiplier;
                                        break;
                                    }
                            }
                            
                            break;
                        }
                }

                count += chips;
            }

            valueText.text = GameState.FormatLong(count);
            // Local wins also copy the new balance into chipsBonus and store it under the
            // "free/chips" preference, truncated to int; the server path does neither.
            gameState.userInfo.chips += count;
            gameState.userInfo.chipsBonus = gameState.userInfo.chips;
            PlayerPrefs.SetInt("free/chips", (int)gameState.userInfo.chips);
            Fsm.Event(updateMoneyTarget, updateMoneyEvent);

            Fsm.Event(successEvent);
            Finish();
        }
    }

    /// <summary>
    /// Server-reported failures are logged to DeltaDNA with the room id and shown in a notification
    /// box on errorFsm's FSM; no success event is fired and Finish is not called here.
    /// </summary>
    protected override void ProcessErrorResult(int code, string message)
    {
        DeltaDNAManager.Error(GameState.ConvertRoomIdToWS(gameState.roomId), code, message, DeltaDNAManager.ErrorAction.BONUSGAME);
        MessageBox.ShowNotification(message, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
    }

    protected override void ProcessIOError(string error)
    {
        // Transport failures take the same route, without a numeric code.
        DeltaDNAManager.Error(GameState.ConvertRoomIdToWS(gameState.roomId), error, DeltaDNAManager.ErrorAction.BONUSGAME);
        MessageBox.ShowNotification(error, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
    }

    protected override void ProcessSuccessResult(IDictionary result)
    {
        // The response contents are not read: the credited amount is the predicted value from the
        // spin, parsed from its string form into a long.
        valueText.text = GameState.FormatLong(long.Parse(gameState.spinResult.preditBonusWinChips.ToString()));
        gameState.userInfo.chips += long.Parse(gameState.spinResult.preditBonusWinChips.ToString());
        Fsm.Event(updateMoneyTarget, updateMoneyEvent);

        Fsm.Event(successEvent);
		Finish();
    }
}
