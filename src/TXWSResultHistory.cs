/*
 * Builds a service path that carries the user token and hands off to the base class. On a
 * successful result, it fills the shared history arrays and draws them into two 60-cell UI grids,
 * then fires the success event. OnEnter caches and hides the children named 1 to 60 of Table1 and
 * Table2, so the cell arrays exist before any result is handled. ProcessSuccessResult shows Table2
 * as one cell per entry in list order. It lays out Table1 as columns of six cells, where each
 * column holds one run of consecutive same-side totals. Totals of 11 or more use spriteTaiName and
 * the rest use spriteXiuName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class TXWSResultHistory : TXWSBase
{
	[RequiredField]
	public FsmEventTarget successTarget;

	[RequiredField]
	public FsmEvent successEvent;

    public GameObject Table1;

    public GameObject Table2;

    /// <summary>
    /// Cell i holds the child of Table1 named i+1; OnEnter builds this array, so it must run before
    /// a result is processed.
    /// </summary>
    GameObject[] lstTable1;

    /// <summary>
    /// Same layout as lstTable1, but for Table2's children.
    /// </summary>
    GameObject[] lstTable2;

    /// <summary>
    /// This sprite marks totals of 11 or more and spriteXiuName marks the rest, in both grids.
    /// </summary>
    public String spriteTaiName;

    public String spriteXiuName;


	public override void OnEnter()
	{
        lstTable1 = new GameObject[60];
        lstTable2 = new GameObject[60];
        for (int i = 0; i < 60; i++)
        {
            // Table1 needs children named 1 through 60, because index i is looked up as the string
            // i+1.
            lstTable1[i] = Table1.transform.FindChild((i+1)+"").gameObject;
            lstTable1[i].SetActive(false);
        }

        for (int i = 0; i < 60; i++)
        {
            lstTable2[i] = Table2.transform.FindChild((i+1) + "").gameObject;
            lstTable2[i].SetActive(false);
        }

        service = "TaiXiuResultHistory/" + gameState.userInfo.token;

		base.OnEnter();
	}

	protected override void ProcessIOError(string error)
	{

	}

	protected override void ProcessErrorResult(int code, string message)
	{

	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		IList list = result["list"] as IList;
		int size = list.Count;

		// All six arrays are replaced with fresh ones of the list's size, so earlier history is
		// dropped and every index below size matches one list entry.
		TXActionBase.taixiuResultHistory.ids = new string[size];
		TXActionBase.taixiuResultHistory.users = new string[size];
		TXActionBase.taixiuResultHistory.dice1s = new int[size];
		TXActionBase.taixiuResultHistory.dice2s = new int[size];
		TXActionBase.taixiuResultHistory.dice3s = new int[size];
		TXActionBase.taixiuResultHistory.dices = new int[size];

        for (int i = 0; i < list.Count; i++)
		{
			IDictionary item = list[i] as IDictionary;
			TXActionBase.taixiuResultHistory.ids[i] = item["taiXiuId"].ToString();
			TXActionBase.taixiuResultHistory.dice1s[i] = int.Parse(item["dice1"].ToString());
			TXActionBase.taixiuResultHistory.dice2s[i] = int.Parse(item["dice2"].ToString());
			TXActionBase.taixiuResultHistory.dice3s[i] = int.Parse(item["dice3"].ToString());
			// dices holds the sum of the three dice, for example 4 + 5 + 3 = 12, and every later
			// tai/xiu test compares this sum against 11.
			TXActionBase.taixiuResultHistory.dices[i] = TXActionBase.taixiuResultHistory.dice1s[i] + TXActionBase.taixiuResultHistory.dice2s[i] + TXActionBase.taixiuResultHistory.dice3s[i];

			// With a user object, the entry stores bet, refund and win joined by '*' and shows the
			// bgUser sprite; without one, it stores an empty string and hides that sprite.
			if (item["user"] != null)
			{
				IDictionary user = item["user"] as IDictionary;
				TXActionBase.taixiuResultHistory.users[i] = user["bet"] + "*" + user["refund"] + "*" + user["win"];

                lstTable2[i].transform.FindChild("Sprite - bgUser").gameObject.SetActive(true);
			}
			else
			{
				TXActionBase.taixiuResultHistory.users[i] = string.Empty;
                lstTable2[i].transform.FindChild("Sprite - bgUser").gameObject.SetActive(false);
			}

            // Table2 cell i shows entry i, in list order.
            lstTable2[i].SetActive(true);
            lstTable2[i].GetComponentInChildren<UILabel>().text = TXActionBase.taixiuResultHistory.dices[i] + "";
            if (TXActionBase.taixiuResultHistory.dices[i] >= 11)
            {
                lstTable2[i].GetComponentInChildren<UISprite>().spriteName = spriteTaiName;
            }
            else
            {
                lstTable2[i].GetComponentInChildren<UISprite>().spriteName = spriteXiuName;
            }
		}

        //Set None for Table2 
        for (int i = size; i < lstTable2.Length; i++)
        {
            lstTable2[i].SetActive(false);
        }

        // currentValue walks the history backwards from the last list entry, and each placed
        // Table1 cell consumes one entry; with an empty list it starts at -1, so every Table1 cell
        // stays hidden.
        int currentValue = size - 1;
        
        // Table1 fills from cell 59 down to 0 in columns of six (59..54, 53..48, ..., 5..0); each
        // cell is hidden first and shown again only when setValueTable1 places a value in it.
        for (int i = 59; i >= 0; i--)
        {
            lstTable1[i].SetActive(false);

            if (currentValue < 0)
            {
                continue;
            }

            int oldValue = 0;

            int count = 0;

            //Check the first value of session
            if (TXActionBase.taixiuResultHistory.dices[currentValue] >= 11)
            {
                oldValue = 1;
            }
            else
            {
                oldValue = 0;
            }

            // count is the length of the run of same-side totals ending at currentValue, counted
            // backwards until the side changes; it is recomputed on every cell, so it shrinks by
            // one after each placement.
            for (int j = currentValue; j >= 0; j--)
            {
                if (oldValue == 0)
                {
                    if (TXActionBase.taixiuResultHistory.dices[j] >= 11)
                    {
                        break;
                    }
                    else
                    {
                        count++;
                    }
                }
                else
                {
                    if (TXActionBase.taixiuResultHistory.dices[j] >= 11)
                    {
                        count++;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // A run longer than six takes only the top cell of the current column; i then jumps to
            // that column's bottom, so the loop's decrement lands on the next column top, where
            // the shortened run is checked again. Example: a run of 8 takes cell 59, then cell 53,
            // then the six cells 47..42.
            if (count > 6)
            {
                if (i == 59)
                {
                    currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                    i = 54;
                    count--;
                    
                }
                else if (i == 53)
                {
                    currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                    i = 48;
                    count--;
                }
                else if (i == 47)
                {
                    currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                    i = 42;
                    count--;
                }
                else if (i == 41)
                {
                    currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                    i = 36;
                    count--;
                }
                else if (i == 35)
                {
                    currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                    i = 30;
                    count--;
                }
                else if (i == 29)
                {
                    currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                    i = 24;
                    count--;
                }
                else if (i == 23)
                {
                    currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                    i = 18;
                    count--;
                }
                else if (i == 17)
                {
                    currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                    i = 12;
                    count--;
                }
                else if (i == 11)
                {
                    currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                    i = 6;
                    count--;
                }
                else if (i == 5)
                {
                    currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                    i = 0;
                    count--;
                }
            }
            else
            {
                // A run of k (1 to 6) goes into the cells whose position in the column (i mod 6)
                // runs from k-1 down to 0, so it sits at the bottom of its column and the cells
                // above it stay hidden. Example: a run of 3 that starts at column top 59 skips 59,
                // 58 and 57 and fills 56, 55 and 54.
                if (i == 5 || i == 11 || i == 17 || i == 23 || i == 29 || i == 35 || i == 41 || i == 47 || i == 53 || i == 59)
                {
                    if (count == 6)
                    {
                        currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                        count--;
                    }
                    continue;
                }

                if (i == 4 || i == 10 || i == 16 || i == 22 || i == 28 || i == 34 || i == 40 || i == 46 || i == 52 || i == 58)
                {
                    if (count == 5)
                    {
                        currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                        count--;
                    }
                    continue;
                }

                if (i == 3 || i == 9 || i == 15 || i == 21 || i == 27 || i == 33 || i == 39 || i == 45 || i == 51 || i == 57)
                {
                    if (count == 4)
                    {
                        currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                        count--;
                    }
                    continue;
                }

                if (i == 2 || i == 8 || i == 14 || i == 20 || i == 26 || i == 32 || i == 38 || i == 44 || i == 50 || i == 56)
                {
                    if (count == 3)
                    {
                        currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                        count--;
                    }
                    continue;
                }

                if (i == 1 || i == 7 || i == 13 || i == 19 || i == 25 || i == 31 || i == 37 || i == 43 || i == 49 || i == 55)
                {
                    if (count == 2)
                    {
                        currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                        count--;
                    }
                    continue;
                }

                if (i == 0 || i == 6 || i == 12 || i == 18 || i == 24 || i == 30 || i == 36 || i == 42 || i == 48 || i == 54)
                {
                    if (count == 1)
                    {
                        currentValue = setValueTable1(i, TXActionBase.taixiuResultHistory.dices, currentValue);
                        count--;
                    }
                    continue;
                }
            }                                
        }

		// The success event fires only here, after both grids are filled.
		Fsm.Event(successTarget, successEvent);
    }

    /// <summary>
    /// Shows the total of history entry currentValue in Table1 cell i with the tai or xiu sprite
    /// and activates the cell. It returns currentValue - 1, so callers must store the result to
    /// move on to the next entry.
    /// </summary>
    int setValueTable1(int i, int[] dices,int currentValue)
    {
        lstTable1[i].GetComponentInChildren<UILabel>().text = "" + dices[currentValue];
        if (dices[currentValue] >= 11)
        {
            lstTable1[i].GetComponentInChildren<UISprite>().spriteName = spriteTaiName;
        }
        else
        {
            lstTable1[i].GetComponentInChildren<UISprite>().spriteName = spriteXiuName;
        }

        lstTable1[i].SetActive(true);
        currentValue--;

        return currentValue;
    }
}
