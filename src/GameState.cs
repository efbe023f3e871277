using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's shared state, one instance for the whole game. Rooms are indexed by the UI room id:
/// 0 is the free-play room, 4-6 the TQ rooms, 7-10 the TDK rooms and 11 the 15-line room, whose
/// jackpots also fill 12 and 13.
/// </summary>
public class GameState
{
	private static GameState instance;

	public UserInfo userInfo = new UserInfo();
	/// <summary>
	/// The login password, kept in memory for this session only (not in PlayerPrefs), for the OTP
	/// verify and profile steps after login (SDKWSLoginVerify, SDKWSLoginUpdateUserInfo).
	/// </summary>
	public string password = string.Empty;
	public SpinResult spinResult = new SpinResult();
	public RoomInfo[] roomInfo = new RoomInfo[14];
	public int roomId = -1;
	public ArrayList betLines = new ArrayList();
	public string betLinesText = string.Empty;
	public long lastWinChip;
	public int roundDoubleDown;
	public string doubledownId = string.Empty;
	public bool canDoubleDown;
	public bool isLoggedIn;
	public bool isAutoSpin;
	public bool isSpinning;
	public bool enableIAP;
	public bool enableAWS;
	public string serviceId = string.Empty;
	public string serviceKey = string.Empty;
	public string cpId = string.Empty;
	public string facebookId = string.Empty;
	public string deviceUid = string.Empty;
	public string imei = string.Empty;
	public int gameVersion = 1;
	public List<string> eachLine;
	public Texture2D AdsTextures;
	public Texture2D[] BonusTextures = new Texture2D[11];

	private GameState()
	{
		for (int i = 0; i < roomInfo.Length; i++) {
			roomInfo[i] = new RoomInfo(0, 0, string.Empty, 0);
		}
	}

	public static GameState GetInstance()
	{
		if (instance == null) {
			instance = new GameState();
		}
		return instance;
	}

	/// <summary>
	/// Chip amounts with the thousands grouped by ".", e.g. 50000000 gives "50.000.000".
	/// </summary>
	public static string FormatLong(long value)
	{
		return value.ToString("#,0", CultureInfo.InvariantCulture).Replace(",", ".");
	}

	/// <summary>
	/// The server's room id (101-103, 201-204, 301) to the UI room id (4-6, 7-10, 11); others stay.
	/// </summary>
	public static int ConvertRoomIdToUI(int roomId)
	{
		if (roomId == 301) return 11;
		if (roomId >= 101 && roomId <= 103) return roomId - 97;
		if (roomId >= 201 && roomId <= 204) return roomId - 194;
		return roomId;
	}

	/// <summary>
	/// The inverse of ConvertRoomIdToUI.
	/// </summary>
	public static int ConvertRoomIdToWS(int roomId)
	{
		if (roomId == 11) return 301;
		if (roomId >= 4 && roomId <= 6) return roomId + 97;
		if (roomId >= 7 && roomId <= 10) return roomId + 194;
		return roomId;
	}

	/// <summary>
	/// Reads a time of the server: "/Date(milliseconds[+zone])/" or a plain date and time, both as
	/// local time (Kind Local), so that times of either form compare and subtract alike.
	/// </summary>
	public static DateTime GetTime(string value)
	{
		if (value.StartsWith("/Date(")) {
			string ms = value.Substring(6).Split(')')[0];
			int zone = ms.IndexOfAny(new char[] { '+', '-' }, 1);
			if (zone > 0) ms = ms.Substring(0, zone);
			return DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(ms)).LocalDateTime;
		}
		return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
	}
}
