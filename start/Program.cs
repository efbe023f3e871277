// The start: builds what the opening scene holds (the main FSM with the game's real actions and
// the lobby's widgets), runs frames until the FSM rests, and prints what the screen shows.
using HutongGames.PlayMaker;
using UnityEngine;

var root = new GameObject("Main");
GameObject Item(string name) { var go = new GameObject(name); go.transform.SetParent(root.transform, false); return go; }
var account = Item("Account"); var accountLabel = account.AddComponent<UILabel>();
var chip = Item("Chip"); var chipLabel = new GameObject("MoneyAmount Label"); chipLabel.transform.SetParent(chip.transform, false); chipLabel.AddComponent<UILabel>();
var buttons = new[] { Item("Login"), Item("Register"), Item("Charge") };

var fsm = root.AddComponent<PlayMakerFSM>().Fsm;
fsm.AddState("Init", new MainInit { screenNames = new FsmString[] { "Lobby", "Ingame", "Intro" } })
   .AddTransition(Fsm.FINISHED, "Lobby");
fsm.AddState("Lobby", new LobbyInitScreen { accountName = account, login = buttons[0], register = buttons[1], chip = chip, charge = buttons[2], loginEvent = new FsmEvent("LOGIN") })
   .AddTransition(Fsm.FINISHED, "Idle");
fsm.AddState("Idle");
Player.RunUntil(() => fsm.ActiveStateName == "Idle", 600);

var state = GameState.GetInstance();
Console.WriteLine("Screens: " + string.Join(", ", root.transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)")).Select(t => t.name)));
Console.WriteLine("Lobby: " + (state.isLoggedIn ? accountLabel.text + ", chips " + GameState.FormatLong(state.userInfo.chips) : "not logged in")
    + "; free-play jackpot " + GameState.FormatLong(state.roomInfo[0].jackpot));
Console.WriteLine("Buttons shown: " + string.Join(", ", buttons.Concat(new[] { account, chip }).Where(b => b.activeSelf).Select(b => b.name)));
