/*
 * Runs one slot spin against the "201" service and turns the reply into the game's spin state.
 * OnEnter resets the per-spin labels and posts the user, room, selected lines and line bet as
 * JSON. On success, ProcessSuccessResult decodes the nested returnJSON, rebuilds the 5-reel by
 * 3-row symbol grid, the winning paylines and their labels, the free spins and any bonus-game pick
 * sequence. GetResultIndexPayLine then fills in a prize index for each line from that grid. The
 * server numbers its 15 board cells in the reverse order of the client grid, which both the board
 * loop and convertIndex undo.
 */
using System.Collections;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Procurios.Public;
using System.Collections.Generic;

public class AWSSpin : AWSActionBase
{
    /// <summary>
    /// 1: key
    /// 2: xanh
    /// 4: 4x
    /// 10: 10x
    /// 15: 15x
    /// 20: 20x
    /// </summary>
    public const int CODE_PG_KEY = 1;
    public const int CODE_PG_LUCK = 2;
    public const int CODE_PG_X4 = 4;
    public const int CODE_PG_X10 = 10;
    public const int CODE_PG_X15 = 15;
    public const int CODE_PG_X20 = 20;

    [RequiredField]
    public FsmGameObject errorFsm;
    [RequiredField]
    public FsmEvent successEvent;
    [RequiredField]
    public FsmFloat timeOut;
    private float timer;

    public override void OnEnter()
    {
        timer = 0;
        // This overrides any FSM-assigned value, so each spin starts with 15.
        timeOut = 15f;
        // There is one empty label per payline; ProcessSuccessResult fills only the indices of
        // lines that won, so lines without a win stay empty.
        gameState.spinResult.payHilines = new string[]{
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty,
					string.Empty
                };
         service = "201";
        var wsRoomId = GameState.ConvertRoomIdToWS(gameState.roomId);

        // The AWS game numbers its lines from 0, the player's bet lines from 1.
        var bets = "[" + (int.Parse(gameState.betLines[0].ToString()) - 1);
        // betLines must hold at least one entry, since the first is read before the loop. Example:
        // lines [1, 2, 5] produce "[0,1,4]".
        for (int i = 1; i < gameState.betLines.Count; i++)
        {
            bets += "," + (int.Parse(gameState.betLines[i].ToString()) - 1);
        }
        bets += "]";
       // lineValue is the room's per-line bet, looked up by the client room id, while gameId uses
       // the converted WS id.
       var result = "{ \"userId\":\"" + gameState.userInfo.accountName + "\",\"gameId\":\"" + wsRoomId + "\",\"bets\":" + bets + ",\"lineValue\":\"" + gameState.roomInfo[gameState.roomId].bet + "\" }";
       var encoding = new System.Text.UTF8Encoding();
        rawData = encoding.GetBytes(result);

       base.OnEnter();

    }

    protected override void ProcessErrorResult(int code, string message)
    {
        UnityEngine.Debug.Log("Error: " + message);
        MessageBox.ShowNotification(message, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
    }

    protected override void ProcessIOError(string error)
    {
        UnityEngine.Debug.Log("Error IO: " + error);
        MessageBox.ShowNotification(error, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
    }

    protected override void ProcessSuccessResult(IDictionary resultJson)
    {
        // Cleared before parsing because the bonus section below adds into it.
        gameState.spinResult.preditBonusWinChips = 0;
        gameState.roundDoubleDown = 1;

        // The useful payload is a JSON string inside the outer result, so it is decoded a second
        // time.
        IDictionary input = JSON.JsonDecode(resultJson["returnJSON"].ToString()) as IDictionary;

        gameState.spinResult.ddId = resultJson["ddId"].ToString();
        // slots and freeSpins are rebuilt from scratch because the loops below append to slots and
        // add to freeSpins.
        gameState.spinResult.slots = new ArrayList();
        gameState.spinResult.freeSpins = 0;

        gameState.spinResult.winChips = int.Parse(input["total_return"].ToString());
        gameState.lastWinChip = gameState.spinResult.winChips;

        IList board = input["board"] as IList;

		// board is a flat list of 15 symbol names. Reel j gets cells 14-j, 9-j and 4-j as rows 0,
		// 1 and 2, so client cell (row r, reel j) is server cell 14 - (5r + j); for example,
		// board[3] lands on row 2, reel 1.
		for (int i = 0; i < 5; i++) {
			switch(i)
			{
                case 0:
                    {
                        ArrayList list0 = new ArrayList();
                        list0.Add(getIndexIcon(board[14].ToString()));
                        list0.Add(getIndexIcon(board[9].ToString()));
                        list0.Add(getIndexIcon(board[4].ToString()));
                        gameState.spinResult.slots.Add(list0);
                        break;
                    }
                    case 1:
                    {
                        ArrayList list0 = new ArrayList();
                        list0.Add(getIndexIcon(board[13].ToString()));
                        list0.Add(getIndexIcon(board[8].ToString()));
                        list0.Add(getIndexIcon(board[3].ToString()));
                        gameState.spinResult.slots.Add(list0);
                        break;
                    }
                    case 2:
                    {
                        ArrayList list0 = new ArrayList();
                        list0.Add(getIndexIcon(board[12].ToString()));
                        list0.Add(getIndexIcon(board[7].ToString()));
                        list0.Add(getIndexIcon(board[2].ToString()));
                        gameState.spinResult.slots.Add(list0);
                        break;
                    }
                    case 3:
                    {
                        ArrayList list0 = new ArrayList();
                        list0.Add(getIndexIcon(board[11].ToString()));
                        list0.Add(getIndexIcon(board[6].ToString()));
                        list0.Add(getIndexIcon(board[1].ToString()));
                        gameState.spinResult.slots.Add(list0);
                        break;
                    }
                    case 4:
                    {
                        ArrayList list0 = new ArrayList();
                        list0.Add(getIndexIcon(board[10].ToString()));
                        list0.Add(getIndexIcon(board[5].ToString()));
                        list0.Add(getIndexIcon(board[0].ToString()));
                        gameState.spinResult.slots.Add(list0);
                        break;
                    }
            }
		}



        gameState.spinResult.payLines = new List<PayLine>();

        for (int i = 0; i < 20; i++)
        {
            if (input.Contains(i.ToString()))
            {
                IDictionary payout = input[i.ToString()] as IDictionary;
                // payout_index holds 3 to 5 server cell numbers (the first 3 are read
                // unconditionally). convertIndex maps each to the client's flattened row-major
                // position, e.g. 0 becomes 14.
                IList payout_index = payout["payout_index"] as IList;
                ArrayList arrayIndex = new ArrayList();
                arrayIndex.Add(convertIndex(int.Parse(payout_index[0].ToString())));
                arrayIndex.Add(convertIndex(int.Parse(payout_index[1].ToString())));
                arrayIndex.Add(convertIndex(int.Parse(payout_index[2].ToString())));
                if (payout_index.Count > 3)
                {
                    arrayIndex.Add(convertIndex(int.Parse(payout_index[3].ToString())));
                    if (payout_index.Count > 4)
                    {
                        arrayIndex.Add(convertIndex(int.Parse(payout_index[4].ToString())));
                    }
                }

                // PayLine line numbers are 1-based, matching pays[pay.line - 1] in
                // GetResultIndexPayLine.
                gameState.spinResult.payLines.Add(new PayLine(i + 1, arrayIndex));

                var index = i;

                // Special payouts get a fixed label instead of an amount, and the freespin
                // variants also add 1, 5 or 15 to this spin's free spins. Every other payout shows
                // its payout_amount, formatted.
                switch (payout["payout"].ToString())
                {
                    case "jackpot":
                        {
                            gameState.spinResult.payHilines[index] = "Hũ sao";
                            break;
                        }
                    case "daovang":
                        {
                            gameState.spinResult.payHilines[index] = "Hái Đào";
                            break;
                        }
                    case "daovang_5":
                        {
                            gameState.spinResult.payHilines[index] = "Hái Đào";
                            break;
                        }
                    case "freespin":
                        {
                            gameState.spinResult.freeSpins += 1;
                            gameState.spinResult.payHilines[index] = "Quay miễn phí";
                            break;
                        }
                    case "freespin_5":
                        {
                            gameState.spinResult.freeSpins += 5;
                            gameState.spinResult.payHilines[index] = "Quay miễn phí";
                            break;
                        }
                    case "freespin_15":
                        {
                            gameState.spinResult.freeSpins += 15;
                            gameState.spinResult.payHilines[index] = "Quay miễn phí";
                            break;
                        }
                    default:
                        {
                            gameState.spinResult.payHilines[index] = GameState.FormatLong(long.Parse((input[i.ToString()] as IDictionary)["payout_amount"].ToString()));
                            break;
                        }
                }
            }
        }

        GetResultIndexPayLine();

        #region BonusGame
		// daovang lists the bonus picks in order, and each pick becomes pick codes: gold gives 4,
		// key gives 1, and chest_10/15/20 gives 2 followed by 10, 15 or 20. This is the same
		// pairing the local path of AWSPlayBonusGameAuto parses. Gold and chest amounts are summed
		// into preditBonusWinChips, which that action later sends or credits.
		if (input.Contains("daovang"))
		{
			IList resultBonus = input["daovang"] as IList;
			bool getBet = false;
			int betC = 0;
			ArrayList triggerChip =  new ArrayList();
			foreach (var resultElement in resultBonus)
			{
				var element = resultElement as IDictionary;


				// betC comes only from the first gold pick, as its amount divided by the room's
				// line bet using integer division: gold 200 with bet 50 gives 4. With no gold
				// pick, betC stays 0.
				if(element.Contains("gold") && !getBet)
				{
					betC =  int.Parse(element["gold"].ToString())/gameState.roomInfo[gameState.roomId].bet;
					getBet = true;
				}
				// The else-if chain classifies an element by the first key found in the order
				// gold, key, chest_10, chest_15, chest_20; an element with none of them adds
				// nothing.
				if(element.Contains("gold"))
				{
					triggerChip.Add(CODE_PG_X4);
					gameState.spinResult.preditBonusWinChips +=  int.Parse(element["gold"].ToString());
				}
				else if(element.Contains("key"))
				{
					triggerChip.Add(CODE_PG_KEY);
				}
				else if(element.Contains("chest_10"))
				{
					triggerChip.Add(CODE_PG_LUCK);
					triggerChip.Add(CODE_PG_X10);
					gameState.spinResult.preditBonusWinChips +=  int.Parse(element["chest_10"].ToString());
				}
				else if(element.Contains("chest_15"))
				{
					triggerChip.Add(CODE_PG_LUCK);
					triggerChip.Add(CODE_PG_X15);
					gameState.spinResult.preditBonusWinChips +=  int.Parse(element["chest_15"].ToString());
				}
				else if(element.Contains("chest_20"))
				{
					triggerChip.Add(CODE_PG_LUCK);
					triggerChip.Add(CODE_PG_X20);
					gameState.spinResult.preditBonusWinChips +=  int.Parse(element["chest_20"].ToString());
				}
			}
			gameState.spinResult.bonusGameInfo = new BonusGameInfo(string.Empty, betC, triggerChip);
		}else
		{
			// No daovang entry means no bonus game, so the previous spin's bonus info is
			// discarded.
			gameState.spinResult.bonusGameInfo = null;
		}
		#endregion

        // One stored free spin is used up by this spin before the newly won ones are added; e.g. 3
        // stored and 5 won leaves 7.
        if (gameState.userInfo.freeSpins > 0)
        {
            gameState.userInfo.freeSpins--;
        }

        gameState.userInfo.freeSpins += gameState.spinResult.freeSpins;
        // While a free-spin run is in progress, this spin's win is added to the run's total.
        if (ActionBase.freeSpinDone > 0)
        {
            ActionBase.freeSpinEarned += gameState.spinResult.winChips;
        }

        DeltaDNAManager.PlayerSpin(gameState);
        Fsm.Event(successEvent);
    }

    
    /// <summary>
    /// Produces pays, one prize index per payline, with -1 for lines that did not win. slots is
    /// flattened row by row into 15 entries (index r*5 + j), the same positions convertIndex
    /// produced, so pay.matched indexes it directly. The symbol at the first matched cell picks the
    /// prize kind, and the number of matched cells (3 to 5) is passed alongside it.
    /// </summary>
    public void GetResultIndexPayLine()
    {
        gameState.spinResult.pays = new int[]{ -1, -1, -1, -1, -1,
                -1, -1, -1, -1, -1,
                -1, -1, -1, -1, -1,
				-1, -1, -1, -1, -1};

        ArrayList slot = new ArrayList();
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                slot.Add((gameState.spinResult.slots[j] as ArrayList)[i]);
            }
        }

        if (gameState.spinResult.payLines != null)
        {
            foreach (PayLine pay in gameState.spinResult.payLines)
            {
                int slotMatched = -1;

                string element = slot[int.Parse(pay.matched[0].ToString())].ToString();
                // Only the symbol strings "1" to "7" are recognised; "0" from an unknown icon
                // keeps slotMatched at -1, which is still passed to the prize lookup.
                switch (element)
                {
                    case "1":
                        {
                            slotMatched = 1;
                            break;
                        }
                    case "2":
                        {
                            slotMatched = 2;
                            break;
                        }
                    case "3":
                        {
                            slotMatched = 3;
                            break;
                        }
                    case "4":
                        {
                            slotMatched = 4;
                            break;
                        }
                    case "5":
                        {
                            slotMatched = 5;
                            break;
                        }
                    case "6":
                        {
                            slotMatched = 6;
                            break;
                        }
                    case "7":
                        {
                            slotMatched = 7;
                            break;
                        }
                }

                // line is 1..20 for every PayLine built in ProcessSuccessResult, so the index
                // stays within the 20 slots.
                gameState.spinResult.pays[pay.line - 1] = PRIZE_MAP.GetPrizeIndexTDK(slotMatched, pay.matched.Count);
            }
        }
        else
        {

            UnityEngine.Debug.Log("payLines null: ");
        }
    }
    
    /// <summary>
    /// Reverses the server's cell order: an index from 0 to 14 maps to 14 - index, and anything
    /// outside that range maps to 0.
    /// </summary>
    private int convertIndex(int index)
    {
        switch (index)
        {
            case 0:
                {
                    return 14;
                }
            case 1:
                {
                    return 13;
                }
            case 2:
                {
                    return 12;
                }
            case 3:
                {
                    return 11;
                }
            case 4:
                {
                    return 10;
                }
			case 5:
				{
					return 9;
				}
			case 6:
				{
					return 8;
				}
			case 7:
				{
					return 7;
				}
			case 8:
				{
					return 6;
				}
			case 9:
				{
					return 5;
				}
			case 10:
				{
					return 4;
				}
			case 11:
				{
					return 3;
				}
			case 12:
				{
					return 2;
				}
			case 13:
				{
					return 1;
				}
			case 14:
				{
					return 0;
				}
            default:
                {
                    return 0;
                }
        }
    }

    /// <summary>
    /// Maps server symbol names to the client's icon numbers as strings, from crown 1 through apple
    /// 6 and bonus 7; any other name becomes "0".
    /// </summary>
    private string getIndexIcon(string icon)
    {
        switch (icon)
        {
            case "apple":
                {
					int iconIndex = 6;
					return iconIndex.ToString();
                }
            case "clover":
                {
					int iconIndex = 5;
					return iconIndex.ToString();
                }
            case "star":
                {
					int iconIndex = 4;
					return iconIndex.ToString();
                }
            case "bell":
                {
					int iconIndex = 3;
					return iconIndex.ToString();
                }
            case "seven":
                {
					int iconIndex = 2;
					return iconIndex.ToString();
                }
            case "crown":
                {
					int iconIndex = 1;
					return iconIndex.ToString();
                }
            case "bonus":
                {
					int iconIndex = 7;
					return iconIndex.ToString();
                }
            default:
                {
					int iconIndex = 0;
					return iconIndex.ToString();
                }
        }
    }
}
