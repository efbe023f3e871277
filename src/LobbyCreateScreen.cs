/*
 * Lobby-category action that takes all of its screen creation behavior from MainCreateScreen
 * unchanged.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;

[ActionCategory("Lobby")]
public class LobbyCreateScreen : MainCreateScreen
{
	// Tạo Lobby UI
}
