/*
 * PlayMaker web-service actions for the slot game: each one builds a WWWForm from the shared
 * gameState, picks a server base URL by wsType and starts a WWW request in OnEnter, and its
 * Process* overrides handle the parsed reply or error. When gameState.roomId is 0, the bonus-game
 * and spin actions skip the server and compute the outcome locally, updating chips, free spins,
 * jackpot and PlayerPrefs themselves. Results are written into gameState.spinResult and
 * gameState.userInfo for later actions and the UI to read. Success is signalled by firing
 * successEvent on the owning FSM, and errors are logged through DeltaDNAManager and shown via
 * errorFsm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Logs in through the LoginMobile3 service, sending the stored credentials together with the local
/// spin count and chip and coin balances.
/// </summary>
public class WSLoginHK : WSBase
{
	[RequiredField]
	public FsmEvent successEvent;

	public override void OnEnter()
	{
		service = "LoginMobile3";

		WWWForm parameters = new WWWForm();
		parameters.AddField("sid", gameState.serviceId);
		parameters.AddField("token", gameState.userInfo.token);
		parameters.AddField("accessId", gameState.userInfo.accessId);
		parameters.AddField("accountId", gameState.userInfo.accountId.ToString());
		parameters.AddField("accountName", gameState.userInfo.accountName);
		parameters.AddField("accountIP", gameState.userInfo.accountIP);
		parameters.AddField("version", gameState.gameVersion);

		int defaultValue = PlayerPrefs.GetInt ("free/spins", 0);
		parameters.AddField ("spins", PlayerPrefs.GetInt ("free/spins", defaultValue));

		parameters.AddField ("stars", gameState.userInfo.chips.ToString ());
		parameters.AddField ("vcoins", gameState.userInfo.coins.ToString ());

		// The base URL follows wsType, and any type not listed falls back to the VQS server.
		switch (this.wsType) {
		case WSType.VQS: 
			web = new WWW (wsVQS + service, parameters);
			break;
		case WSType.THAPNHI:
			web = new WWW (wsTNS + service, parameters);
			break;
		case WSType.TQ:
			web = new WWW (wsTQS + service, parameters);
			break;
		case WSType.TDK:
			web = new WWW (wsTDK + service, parameters);
			break;
		default:
			web = new WWW (wsVQS + service, parameters);
			break;
		}
	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		// Marks the session as logged in and turns on auto-login before copying the server's
		// values, so the local chips and coins sent in OnEnter are replaced by the server totals.
		gameState.isLoggedIn = true;
		PlayerPrefs.SetInt("settings/autoLogin", 1);

		gameState.userInfo.displayName = result ["displayName"].ToString ();
		// A missing or non-numeric value throws here, so successEvent is not sent.
		gameState.userInfo.chips = Int64.Parse(result["chips"].ToString());
		gameState.userInfo.coins = Int64.Parse(result["coins"].ToString());

		Fsm.Event(successEvent);
	}
}

/// <summary>
/// OnEnter overrides the base with an empty body, and the remaining overrides only log errors with
/// the BONUSGAME tag, show them through errorFsm, and fire successEvent on success.
/// </summary>
public class WSPlayBonusGame : WSBase
{
	[RequiredField]
	public FsmEvent successEvent;

	[RequiredField]
	public FsmGameObject errorFsm;

	public override void OnEnter()
	{
	}

	protected override void ProcessErrorResult(int code, string message)
	{
		DeltaDNAManager.Error(gameState.roomId, code, message, DeltaDNAManager.ErrorAction.BONUSGAME);
		// errorFsm must hold a GameObject with a PlayMakerFSM, and the notification is attached to
		// that FSM rather than to this one.
		MessageBox.ShowNotification(message, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
	}

	protected override void ProcessIOError(string error)
	{
		DeltaDNAManager.Error(gameState.roomId, error, DeltaDNAManager.ErrorAction.BONUSGAME);
		MessageBox.ShowNotification(error, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		Fsm.Event(successEvent);
	}
}

/// <summary>
/// Settles an automatic bonus game: server rooms call AutoBonusGame, while room 0 scores
/// gameState.spinResult.bonusGameInfo.data locally and finishes at once.
/// </summary>
public class WSPlayBonusGameAuto : WSBase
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
		// Clears the label first so that a previous win is not shown while the new result is
		// pending.
		valueText.text = string.Empty;
		if (gameState.roomId != 0)
		{
			service = "AutoBonusGame/" + gameState.userInfo.token;
			// base.OnEnter runs only for server rooms, after service has been set.
			base.OnEnter();
		}
		else
		{
			// Reached only when roomId is 0, so the bet comes from the room entry that
			// ConvertRoomIdToWS(0) maps to.
			int bet = gameState.roomInfo[GameState.ConvertRoomIdToWS(gameState.roomId)].bet;
			int num2 = 0;
			// data is read as a stream of codes: 1 raises the multiplier for later prizes, 4 pays
			// bet*4*multiplier, and 2 takes the next entry as its factor (10, 15 or 20); any other
			// code or factor adds 0. Example: bet 100, multiplier 1, data [1,2,15,4] gives
			// multiplier 2, then 100*15*2 = 3000, then 100*4*2 = 800, for a total of 3800.
			for (int i = 0; i < gameState.spinResult.bonusGameInfo.data.Count; i++)
			{
				int num = 0;
				switch (int.Parse(gameState.spinResult.bonusGameInfo.data[i].ToString()))
				{
				case 1:
					// The increment is stored on bonusGameInfo itself, so the raised multiplier
					// stays after this action.
					gameState.spinResult.bonusGameInfo.multiplier++;
					break;
				case 2:
					// ++i moves past the factor entry so the loop does not read it again as a
					// code.
					switch (int.Parse(gameState.spinResult.bonusGameInfo.data[++i].ToString()))
					{
					case 10:
						num = bet * 10 * gameState.spinResult.bonusGameInfo.multiplier;
						break;
					case 15:
						num = bet * 15 * gameState.spinResult.bonusGameInfo.multiplier;
						break;
					case 20:
						num = bet * 20 * gameState.spinResult.bonusGameInfo.multiplier;
						break;
					}
					break;
				case 4:
					num = bet * 4 * gameState.spinResult.bonusGameInfo.multiplier;
					break;
				}
				num2 += num;
			}
			valueText.text = GameState.FormatLong(num2);
			// chipsBonus takes the new total, and the (int) cast for PlayerPrefs keeps only the
			// low 32 bits of balances beyond int range.
			gameState.userInfo.chips += num2;
			gameState.userInfo.chipsBonus = gameState.userInfo.chips;
			PlayerPrefs.SetInt("free/chips", (int)gameState.userInfo.chips);
			// The money update goes to updateMoneyTarget before successEvent, and Finish then ends
			// the action without any request.
			Fsm.Event(updateMoneyTarget, updateMoneyEvent);
			Fsm.Event(successEvent);
			base.Finish();
		}
	}

	protected override void ProcessErrorResult(int code, string message)
	{
		// Errors on this path are logged with the converted WS room id rather than the raw roomId.
		DeltaDNAManager.Error(GameState.ConvertRoomIdToWS(gameState.roomId), code, message, DeltaDNAManager.ErrorAction.BONUSGAME);
		MessageBox.ShowNotification(message, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
	}

	protected override void ProcessIOError(string error)
	{
		DeltaDNAManager.Error(GameState.ConvertRoomIdToWS(gameState.roomId), error, DeltaDNAManager.ErrorAction.BONUSGAME);
		MessageBox.ShowNotification(error, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		// A reply without winChips shows and adds nothing.
		if (result.Contains("winChips"))
		{
			valueText.text = GameState.FormatLong(Int64.Parse(result["winChips"].ToString()));
			gameState.userInfo.chips += Int64.Parse(result["winChips"].ToString());
		}

		// The money update and success events fire even when no winChips came back.
		Fsm.Event(updateMoneyTarget, updateMoneyEvent);
		Fsm.Event(successEvent);
		base.Finish();
	}
}

/// <summary>
/// Posts the text of the UIInput on inputText to AddChat/&lt;token&gt; and clears the field, while
/// an empty field finishes without a request.
/// </summary>
public class WSSendChat : WSBase
{
	[CheckForComponent(typeof(UIInput))]
	[RequiredField]
	public FsmGameObject inputText;

	public FsmEvent successEvent;

	protected UIInput chatInput;

	public override void OnEnter()
	{
		// The UIInput is looked up once and cached for later entries of this action.
		if (chatInput == null)
			chatInput = inputText.Value.GetComponent<UIInput>();

		if (!chatInput.value.Equals(string.Empty))
		{
			service = "AddChat/" + gameState.userInfo.token;

			WWWForm parameters = new WWWForm ();
			parameters.AddField ("chat", chatInput.value);

			switch (this.wsType) {
			case WSType.VQS: 
				web = new WWW (wsVQS + service, parameters);
				break;
			case WSType.THAPNHI:
				web = new WWW (wsTNS + service, parameters);
				break;
			case WSType.TQ:
				web = new WWW (wsTQS + service, parameters);
				break;
			case WSType.TDK:
				web = new WWW (wsTDK + service, parameters);
				break;
			default:
				web = new WWW (wsVQS + service, parameters);
				break;
			}
			// The field is cleared as soon as the request is created, so the typed text is gone
			// whatever the reply.
			chatInput.value = string.Empty;
		}
		else
		{
			base.Finish();
		}
	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		// successEvent is not a RequiredField here, hence the null check.
		if (successEvent != null)
		{
			Fsm.Event(successEvent);
		}
	}
}

/// <summary>
/// Runs one spin: server rooms post to a spin service and parse the reply in ProcessSuccessResult,
/// while room 0 spins locally through SpinFree and settles chips, free spins and jackpot directly.
/// OnUpdate logs the player out if no result arrives within timeOut seconds.
/// </summary>
public class WSSpin : WSBase
{
	[RequiredField]
	public FsmGameObject errorFsm;

	[RequiredField]
	public FsmEvent successEvent;

	[RequiredField]
	public FsmFloat timeOut;

	private float timer;

	public override void OnEnter()
	{
		// The timer and a 15-second limit are reset for every spin, and OnUpdate compares the two.
		timer = 0f;
		timeOut = 15f;

		// payHilines gets one empty label per line, 20 in general or 15 for room 11, and
		// ProcessSuccessResult writes into it at line-1.
		if (gameState.roomId != 0)
		{
			if (gameState.roomId != 11) {
				gameState.spinResult.payHilines = new string[] {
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
			} else {
				gameState.spinResult.payHilines = new string[] {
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
			}
			WWWForm parameters = new WWWForm ();
			parameters.AddField ("token", gameState.userInfo.token);
			parameters.AddField ("betLines", gameState.betLinesText);
			// THAPNHI servers receive only token and betLines.
			if (wsType != WSType.THAPNHI) {
				parameters.AddField ("slotsId", gameState.roomId);
				parameters.AddField ("cpId", gameState.cpId);
				parameters.AddField ("deviceId", gameState.deviceUid);
				parameters.AddField ("imei", gameState.imei);
			}
			// Any earlier request is disposed before the new one replaces it.
			if (web != null) web.Dispose();
			switch (this.wsType) {
			case WSType.VQS: 
				service = "SpinMobileCp2";
				web = new WWW (wsVQS + service, parameters);
				break;
			case WSType.THAPNHI:
				service = "SpinMJ";
				web = new WWW (wsTNS + service, parameters);
				break;
			case WSType.TQ:
				service = "SpinMobileCp2";
				web = new WWW (wsTQS + service, parameters);
				break;
			case WSType.TDK:
				service = "SpinMobileCp2";
				web = new WWW (wsTDK + service, parameters);
				break;
			}
		}
		else
		{
			// Local spins produce no per-line labels.
			gameState.spinResult.payHilines = null;
			int bet = gameState.roomInfo[0].bet;
			if (wsType == 0) {
				// Each server type has its own local spin routine, and the code below reads the
				// spinResult it leaves.
				SpinFree.GetInstance ().Spin (bet, gameState.betLines, gameState);
			} else if (wsType == WSType.TQ) {
				SpinFree.GetInstance ().SpinTQS (bet, gameState.betLines, gameState);
			} else if (wsType == WSType.THAPNHI) {
				SpinFree.GetInstance ().Spin12 (bet, gameState.betLines, gameState);
			} else if (wsType == WSType.TDK ){
				SpinFree.GetInstance ().SpinTDK (bet, gameState.betLines, gameState);
			}

			// A local jackpot win adds the whole pot to winChips and restarts the pot at
			// 50,000,000.
			if (gameState.spinResult.isWinJackpot)
			{
				gameState.spinResult.winChips += gameState.roomInfo[0].jackpot;
				gameState.roomInfo[0].jackpot = 50000000;
			}
			// A free spin is used up instead of paying; otherwise the stake is bet times the
			// number of bet lines, so bet 1000 on 20 lines costs 20,000.
			if (gameState.userInfo.freeSpins > 0)
			{
				gameState.userInfo.freeSpins--;
			}
			else
			{
				gameState.userInfo.chips -= bet * gameState.betLines.Count;
			}
			gameState.userInfo.chips += gameState.spinResult.winChips;
			gameState.userInfo.freeSpins += gameState.spinResult.freeSpins;
			// The pot grows by 1% of the stake on lines that did not pay, with integer division:
			// bet 1000, 20 lines and 3 paying lines give (20-3)*1000/100 = 170.
			gameState.roomInfo[0].jackpot += (gameState.betLines.Count - ((gameState.spinResult.payLines != null) ? gameState.spinResult.payLines.Count : 0)) * bet / 100;
			// Local state is persisted, and free/spins counts local spins, which WSLoginHK sends
			// as spins at login.
			PlayerPrefs.SetInt("free/chips", (int)gameState.userInfo.chips);
			PlayerPrefs.SetString("free/bet", gameState.betLinesText);
			PlayerPrefs.SetInt("free/freeSpins", gameState.userInfo.freeSpins);
			PlayerPrefs.SetInt("free/jackpot", gameState.roomInfo[0].jackpot);
			PlayerPrefs.SetInt("free/spins", PlayerPrefs.GetInt("free/spins") + 1);

			// While ActionBase.freeSpinDone is positive, wins are also added to freeSpinEarned.
			if (ActionBase.freeSpinDone > 0)
			{
				ActionBase.freeSpinEarned += gameState.spinResult.winChips;
			}
			gameState.lastWinChip = gameState.spinResult.winChips;

			DeltaDNAManager.PlayerSpin(gameState);

			Fsm.Event(successEvent);
			base.Finish();
		}
	}

	/// <summary>
	/// Fills spinResult.pays with one prize index per line (15 lines for THAPNHI, 20 otherwise, -1
	/// where the line did not pay), using the slots and payLines set by ProcessSuccessResult.
	/// </summary>
	public void GetResultIndexPayLine()
	{
		if (wsType == WSType.THAPNHI) {
			gameState.spinResult.pays = new int[] {
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1
			};
		} else {
			gameState.spinResult.pays = new int[] {
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1,
				-1
			};
		}
		// slots holds five reels of three symbols, flattened row by row so that cell = row*5 +
		// reel; for example, row 1 of reel 2 is cell 7.
		ArrayList arrayList = new ArrayList();
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				arrayList.Add(((ArrayList)gameState.spinResult.slots[j])[i]);
			}
		}
		if (gameState.spinResult.payLines != null)
		{
			foreach (PayLine item in gameState.spinResult.payLines)
			{
				int iMatchedNum = -1;
				// Only the first matched cell decides the symbol of the line.
				string symbol = arrayList[int.Parse(item.matched[0].ToString())].ToString();
				// Room 11 accepts symbols 1 to 12 and other rooms 1 to 7, and any other symbol
				// goes to the prize lookup as -1.
				if (gameState.roomId == 11)
				{
					switch (symbol)
					{
					case "1":
						iMatchedNum = 1;
						break;
					case "2":
						iMatchedNum = 2;
						break;
					case "3":
						iMatchedNum = 3;
						break;
					case "4":
						iMatchedNum = 4;
						break;
					case "5":
						iMatchedNum = 5;
						break;
					case "6":
						iMatchedNum = 6;
						break;
					case "7":
						iMatchedNum = 7;
						break;
					case "8":
						iMatchedNum = 8;
						break;
					case "9":
						iMatchedNum = 9;
						break;
					case "10":
						iMatchedNum = 10;
						break;
					case "11":
						iMatchedNum = 11;
						break;
					case "12":
						iMatchedNum = 12;
						break;
					}
				}
				else
				{
					switch (symbol)
					{
					case "1":
						iMatchedNum = 1;
						break;
					case "2":
						iMatchedNum = 2;
						break;
					case "3":
						iMatchedNum = 3;
						break;
					case "4":
						iMatchedNum = 4;
						break;
					case "5":
						iMatchedNum = 5;
						break;
					case "6":
						iMatchedNum = 6;
						break;
					case "7":
						iMatchedNum = 7;
						break;
					}
				}
				// The prize index comes from the server type's lookup with the symbol and match
				// count, and is stored at line-1 because line numbers start at 1.
				switch (this.wsType) {
				case WSType.VQS:
					gameState.spinResult.pays [item.line - 1] = PRIZE_MAP.GetPrizeIndex (iMatchedNum, item.matched.Count);
					break;
				case WSType.TQ:
					gameState.spinResult.pays [item.line - 1] = PRIZE_MAP.GetPrizeIndexTQS (iMatchedNum, item.matched.Count);
					break;
				case WSType.TDK:
					gameState.spinResult.pays [item.line - 1] = PRIZE_MAP.GetPrizeIndexTDK (iMatchedNum, item.matched.Count);
					break;
				case WSType.THAPNHI:
					gameState.spinResult.pays [item.line - 1] = PRIZE_MAP.GetPrizeIndexTNS (iMatchedNum, item.matched.Count);
					break;
				}
			}
		}
	}

	/// <summary>
	/// When the timer reaches timeOut, the player is logged out, auto-login is turned off, a notice
	/// is shown through errorFsm and the action finishes.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();
		timer += Time.deltaTime;
		if (timer >= timeOut.Value)
		{
			gameState.isLoggedIn = false;
			PlayerPrefs.SetInt("settings/autoLogin", 0);
			MessageBox.ShowNotification("Internet có vấn đề. Xin vui lòng đăng nhập và thử lại.", errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
			base.Finish();
		}
	}


	protected override void ProcessErrorResult(int code, string message)
	{
		// Only code -1 also logs the player out, while other codes are just logged and shown.
		if (code == -1)
		{
			gameState.isLoggedIn = false;
			PlayerPrefs.SetInt("settings/autoLogin", 0);
		}
		DeltaDNAManager.Error(gameState.roomId, code, message, DeltaDNAManager.ErrorAction.SPIN);
		MessageBox.ShowNotification(message, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
	}

	protected override void ProcessIOError(string error)
	{
		// Any IO error logs the player out and turns off auto-login.
		gameState.isLoggedIn = false;
		PlayerPrefs.SetInt("settings/autoLogin", 0);
		DeltaDNAManager.Error(gameState.roomId, error, DeltaDNAManager.ErrorAction.SPIN);
		MessageBox.ShowNotification(error, errorFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		// Most spin data is nested under result, while the jackpots and balances are read from the
		// top level.
		IDictionary r = (IDictionary)result ["result"];
		gameState.spinResult.freeSpins = int.Parse(r["freeSpins"].ToString());

		// THAPNHI sends one flag per jackpot: the first true flag sets idJackpot to its index and
		// stops the loop, an all-false list leaves isWinJackpot false, and an empty list leaves
		// the previous value.
		if (wsType == WSType.THAPNHI) {
			ArrayList iswinjp = (ArrayList)r ["isWinJackpots"];
			for (int k = 0; k < iswinjp.Count; k++) {
				bool win = (bool)iswinjp [k];
				if (win) {
					gameState.spinResult.isWinJackpot = true;
					gameState.spinResult.idJackpot = k;
					break;
				} else {
					gameState.spinResult.isWinJackpot = false;
				}
			}


			ArrayList jps = (ArrayList)result ["jackpots"];

			// Jackpot ids 301, 302 and 303 update roomInfo at roomId, roomId+1 and roomId+2, and
			// other ids are ignored.
			for (int i = 0; i < jps.Count; i++) {
				IDictionary item = (IDictionary)jps [i];
				switch (int.Parse (item ["id"].ToString ())) {
				case 301:
					gameState.roomInfo [gameState.roomId].jackpot = int.Parse (item ["value"].ToString ());
					break;
				case 302:
					gameState.roomInfo [gameState.roomId + 1].jackpot = int.Parse (item ["value"].ToString ());
					break;
				case 303:
					gameState.roomInfo [gameState.roomId + 2].jackpot = int.Parse (item ["value"].ToString ());
					break;
				}
			}
		} else {
			gameState.roomInfo [gameState.roomId].jackpot = int.Parse (result ["jackpot"].ToString ());
			gameState.spinResult.isWinJackpot = bool.Parse (r ["isWinJackpot"].ToString ());
		}

		gameState.spinResult.winChips = int.Parse(r["winChips"].ToString());
		gameState.lastWinChip = int.Parse(r["winChips"].ToString());
		gameState.spinResult.slots = (ArrayList)r["slots"];
		// A null payLines clears the list. Otherwise each entry is added and labels its line by
		// type: 1 and 3 get fixed texts, 2 gets a text per server, and 0 gets the formatted line
		// win, while other types keep the empty label.
		ArrayList list = (ArrayList)r ["payLines"];
		if (list != null)
		{
			gameState.spinResult.payLines = new List<PayLine>();
			for (int i = 0; i < list.Count; i++)
			{
				IDictionary dictionary = (IDictionary)list[i];
				gameState.spinResult.payLines.Add(new PayLine(int.Parse(dictionary["line"].ToString()), (ArrayList)dictionary["matched"]));
				int num = int.Parse(dictionary["line"].ToString()) - 1;
				switch (int.Parse(dictionary["type"].ToString()))
				{
				case 1:
					gameState.spinResult.payHilines[num] = "Hũ sao";
					break;
				case 2:
					switch (this.wsType) {
					case WSType.VQS:
						gameState.spinResult.payHilines [num] = "Đào Vàng";
						break;
					case WSType.TQ:
						gameState.spinResult.payHilines [num] = "Trảm Tướng";
						break;
					case WSType.TDK:
						gameState.spinResult.payHilines [num] = "Hái Đào";
						break;
					case WSType.THAPNHI:
						gameState.spinResult.payHilines [num] = "Pháo hoa";
						break;
					}
					break;
				case 3:
					gameState.spinResult.payHilines[num] = "Quay miễn phí";
					break;
				case 0:
					gameState.spinResult.payHilines[num] = GameState.FormatLong(Int64.Parse(dictionary["winChips"].ToString()));
					break;
				}
			}
		}
		else
		{
			gameState.spinResult.payLines = null;
		}
		// Must run after slots and payLines are set, because it reads both.
		GetResultIndexPayLine();
		// r is reused for the bonusGame object, and a null value clears bonusGameInfo.
		r = (IDictionary)r["bonusGame"];
		if (r != null)
		{
			gameState.spinResult.bonusGameInfo = new BonusGameInfo(r["gameId"].ToString(), int.Parse(r["times"].ToString()), (ArrayList)r["data"]);
		}
		else
		{
			gameState.spinResult.bonusGameInfo = null;
		}
		// One free spin is consumed if any were left and the newly won ones are added, while chips
		// and coins are overwritten by the server totals.
		if (gameState.userInfo.freeSpins > 0)
		{
			gameState.userInfo.freeSpins--;
		}
		gameState.userInfo.chips = Int64.Parse(result["chips"].ToString());
		gameState.userInfo.coins = Int64.Parse(result["coins"].ToString());
		gameState.userInfo.freeSpins += gameState.spinResult.freeSpins;
		// A balance below 50 chips is reported as out of money.
		if (gameState.userInfo.chips < 50)
		{
			DeltaDNAManager.OutOfMoney();
		}

		if (ActionBase.freeSpinDone > 0)
		{
			ActionBase.freeSpinEarned += gameState.spinResult.winChips;
		}

		DeltaDNAManager.PlayerSpin(gameState);

		Fsm.Event(successEvent);
	}
}
