/*
 * Fills and places a popup describing one past round, read from the parallel arrays in
 * taixiuResultHistory. An empty users entry shows the small panel with only the id and dice.
 * Otherwise the big panel also shows the user's bet, refund and win, parsed from that entry. Both
 * panels are hidden first so only one stays visible. Base OnEnter is not called, so no web request
 * is sent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXDetailResultHistory : TXWSBase {
	
	public FsmInt index;
	
	public FsmVector3 position;
	
	public GameObject detailBig;
	public GameObject detailSmall;
	
	public Color colorTai;
	public Color colorXiu;
	
	public override void OnEnter()
	{
		detailBig.SetActive(false);
		detailSmall.SetActive(false);
		
		// index is one-based: index 1 reads element 0 of every array.
		int index_ = index.Value -1;
		
		if (taixiuResultHistory.users[index_] == string.Empty) {
		
			detailSmall.SetActive(true);
			
			detailSmall.transform.FindChild("Label - Id").GetComponent<UILabel>().text = "#" + taixiuResultHistory.ids[index_];
			
			string dice = string.Empty;
				
			// A total of 11 or more gets the TÀI prefix and colorTai, and lower totals get XỈU;
			// this is the same threshold TXCheckTaiXiu uses. Example: dice 4, 5 and 3 with total
			// 12 read TÀI 12 (4-5-3).
			if(taixiuResultHistory.dices[index_] >= 11) {
				dice = "TÀI " +  taixiuResultHistory.dices[index_] + " (" + taixiuResultHistory.dice1s[index_] + "-" + taixiuResultHistory.dice2s[index_] + "-" + taixiuResultHistory.dice3s[index_] + ")";
				detailSmall.transform.FindChild("Label - Result").GetComponent<UILabel>().color = colorTai;
			}
			else {
				dice = "XỈU " + taixiuResultHistory.dices[index_] + " (" + taixiuResultHistory.dice1s[index_] + "-" + taixiuResultHistory.dice2s[index_] + "-" + taixiuResultHistory.dice3s[index_] + ")";
				detailSmall.transform.FindChild("Label - Result").GetComponent<UILabel>().color = colorXiu;
			}

			detailSmall.transform.FindChild("Label - Result").GetComponent<UILabel>().text = dice;
			
			// Position
			detailSmall.transform.position = position.Value;
		}
		else {
			
			detailBig.SetActive(true);
			
			detailBig.transform.FindChild("Label - Id").GetComponent<UILabel>().text = "#" + taixiuResultHistory.ids[index_];
			
			string dice = string.Empty;
				
			if(taixiuResultHistory.dices[index_] >= 11) {
				dice = "TÀI " +  taixiuResultHistory.dices[index_] + " (" + taixiuResultHistory.dice1s[index_] + "-" + taixiuResultHistory.dice2s[index_] + "-" + taixiuResultHistory.dice3s[index_] + ")";
				detailBig.transform.FindChild("Label - Result").GetComponent<UILabel>().color = colorTai;
			}
			else {
				dice = "XỈU " + taixiuResultHistory.dices[index_] + " (" + taixiuResultHistory.dice1s[index_] + "-" + taixiuResultHistory.dice2s[index_] + "-" + taixiuResultHistory.dice3s[index_] + ")";
				detailBig.transform.FindChild("Label - Result").GetComponent<UILabel>().color = colorXiu;
			}

			detailBig.transform.FindChild("Label - Result").GetComponent<UILabel>().text = dice;
				
			// The users entry must hold at least three '*'-separated integers: element 0 fills the
			// bet label, 1 the refund and 2 the win.
			string[] arrs = taixiuResultHistory.users[index_].Split(new char[] { '*' });
			
			string bet = string.Empty;
			
			// The side that was bet on is inferred: a positive win means the result side,
			// otherwise the opposite side. Example: total 9 with "1000*0*0" shows a Tai bet of
			// 1000.
			if (int.Parse(arrs[2]) > 0) {
				if (taixiuResultHistory.dices[index_] >= 11) {
					bet = "Đặt Tài " + GameState.FormatLong(int.Parse(arrs[0]));
				}
				else {
					bet = "Đặt Xỉu " + GameState.FormatLong(int.Parse(arrs[0]));
				}
			}
			else {
				if (taixiuResultHistory.dices[index_] >= 11) {
					bet = "Đặt Xỉu " + GameState.FormatLong(int.Parse(arrs[0]));
				}
				else {
					bet = "Đặt Tài " + GameState.FormatLong(int.Parse(arrs[0]));
				}
			}
			
			detailBig.transform.FindChild("Label - Bet").GetComponent<UILabel>().text = bet;
			detailBig.transform.FindChild("Label - Refund").GetComponent<UILabel>().text = "Trả lại " + GameState.FormatLong(int.Parse(arrs[1]));
			detailBig.transform.FindChild("Label - Win").GetComponent<UILabel>().text = "Thắng " + GameState.FormatLong(int.Parse(arrs[2]));
			
			// Position
			detailBig.transform.position = position.Value;
		}
	}
}
