/*
 * Keeps the game's analytics events in memory: each public call turns its arguments into named
 * values and passes them to Record, which appends one AnalyticsEvent to the shared events list and
 * logs the event name. Nothing is sent anywhere, so a reader of events sees every call made so
 * far, oldest first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's analytics calls. Each records its event with its values in events, newest last; no
/// analytics service is reached.
/// </summary>
public static class DeltaDNAManager
{
	public enum ChargeType { VT, MOBI, VINA, VCOIN, GATE, BIT, BANK }
	public enum ErrorAction { SPIN, DOUBLEDOWN, BONUSGAME }
	public enum TXErrorAction { BET, RESULT, REFUND }

	public class AnalyticsEvent
	{
		public string name;
		public Dictionary<string, object> values = new Dictionary<string, object>();
	}

	public static readonly List<AnalyticsEvent> events = new List<AnalyticsEvent>();

	/// <summary>
	/// Reads pairs as name, value, name, value. A trailing odd argument is dropped: Record("x",
	/// "a", 1, "b") stores only a = 1. A repeated name keeps its last value, and a name that is not
	/// a string throws InvalidCastException before anything is added.
	/// </summary>
	private static void Record(string name, params object[] pairs)
	{
		AnalyticsEvent e = new AnalyticsEvent { name = name };
		for (int i = 0; i + 1 < pairs.Length; i += 2) {
			e.values[(string)pairs[i]] = pairs[i + 1];
		}
		// The event is added while holding the list's own lock.
		lock (events) {
			events.Add(e);
		}
		Debug.Log("Analytics: " + name);
	}

	/// <summary>
	/// Only userId is stored; token is not recorded.
	/// </summary>
	public static void StartAnalytic(string userId, string token)
	{
		Record("startAnalytic", "userId", userId);
	}

	public static void PlayerRegister(string accountName, string email, string phone)
	{
		Record("playerRegister", "accountName", accountName, "email", email, "phone", phone);
	}

	public static void PlayerCharge(ChargeType type, int amount, int chipsReceived, long chips)
	{
		Record("playerCharge", "type", type, "amount", amount, "chipsReceived", chipsReceived, "chips", chips);
	}

	public static void PlayerSell(ChargeType type, int deposit, int money, long chips)
	{
		Record("playerSell", "type", type, "deposit", deposit, "money", money, "chips", chips);
	}

	public static void PlayerTrade(int amount, long chips, string toUserId)
	{
		Record("playerTrade", "amount", amount, "chips", chips, "toUserId", toUserId);
	}

	public static void GiftcodeReceived(int amount, long chips)
	{
		Record("giftcodeReceived", "amount", amount, "chips", chips);
	}

	public static void PlayerSpin(GameState gameState)
	{
		// Reads roomInfo[gameState.roomId], so a room must be chosen first. While roomId still
		// holds its initial -1, or any value outside 0-13, the index throws and nothing is
		// recorded. lines is the count of bet lines, not their numbers.
		Record("playerSpin", "roomId", gameState.roomId, "bet", gameState.roomInfo[gameState.roomId].bet, "lines", gameState.betLines.Count,
			"winChips", gameState.spinResult.winChips, "chips", gameState.userInfo.chips);
	}

	public static void OutOfMoney()
	{
		Record("outOfMoney");
	}

	public static void PlayerBetDoubleDown(int roomId, int round, long bet, long win, long chips)
	{
		Record("playerBetDoubleDown", "roomId", roomId, "round", round, "bet", bet, "win", win, "chips", chips);
	}

	public static void Error(int roomId, int code, string message, ErrorAction action)
	{
		Record("error", "roomId", roomId, "code", code, "message", message, "action", action);
	}

	/// <summary>
	/// This overload writes the same event name as the one above but has no code value, so readers
	/// must allow for a missing code.
	/// </summary>
	public static void Error(int roomId, string error, ErrorAction action)
	{
		Record("error", "roomId", roomId, "message", error, "action", action);
	}

	public static void TXPlayerBet(int taixiuId, int bet, string accountName, long chips, string option)
	{
		Record("txPlayerBet", "taixiuId", taixiuId, "bet", bet, "accountName", accountName, "chips", chips, "option", option);
	}

	public static void TXPlayerReceiveResult(int taixiuId, int winChip, string accountName, long chips, string selection)
	{
		Record("txPlayerReceiveResult", "taixiuId", taixiuId, "winChip", winChip, "accountName", accountName, "chips", chips, "selection", selection);
	}

	public static void TXErrorEncountered(int code, string message, TXErrorAction action)
	{
		Record("txError", "code", code, "message", message, "action", action);
	}
}
