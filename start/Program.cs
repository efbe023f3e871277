// The start: builds what the opening scene holds (the main FSM with the game's real actions and
// the lobby's widgets), runs frames until the FSM rests, and prints what the screen shows.
using HutongGames.PlayMaker;
using UnityEngine;

// Every object built below hangs under this root. The final report finds screens by listing the
// root's children.
var root = new GameObject("Main");
// Creates a child object under parent, or under root when no parent is given, without changing its
// local transform.
GameObject Item(string name, GameObject parent = null) { var go = new GameObject(name); go.transform.SetParent((parent ?? root).transform, false); return go; }
var account = Item("Account"); var accountLabel = account.AddComponent<UILabel>();
// The chip amount label is a child object named "MoneyAmount Label" under Chip, and it carries a
// UILabelIncrement as well.
var chip = Item("Chip"); var chipLabel = Item("MoneyAmount Label", chip); var chipText = chipLabel.AddComponent<UILabel>(); chipLabel.AddComponent<UILabelIncrement>();
// The order here is relied on below: index 0 is Login, 1 Register, 2 Charge and 3 Trade.
var buttons = new[] { Item("Login"), Item("Register"), Item("Charge"), Item("Trade") };
// Creates an input object under root that is already filled with value.
UIInput Input(string name, string value) { var input = Item(name).AddComponent<UIInput>(); input.value = value; return input; }
var loginError = Item("Login Error").AddComponent<UILabel>();

var fsm = root.AddComponent<PlayMakerFSM>().Fsm;
// Each AddState call returns the state, so transitions chain from it. An event with no transition
// leaves the FSM in that state.
fsm.AddState("Init", new MainInit { screenNames = new FsmString[] { "Lobby", "Ingame", "Intro" } })
   .AddTransition(Fsm.FINISHED, "Settings");
// Both the finish and notify events are DONE, so either one moves on to Config.
fsm.AddState("Settings", new WSGetSettings { finishEvent = new FsmEvent("DONE"), notifyEvent = new FsmEvent("DONE"), callbackFsm = root })
   .AddTransition("DONE", "Config");
fsm.AddState("Config", new SDKLoadConfig { storeTexture = new FsmTexture(), errorString = new FsmString(), progress = new FsmFloat() })
   .AddTransition(Fsm.FINISHED, "Lobby");
// The lobby moves to Login both when it finishes and when it raises LOGIN.
fsm.AddState("Lobby", new LobbyInitScreen { accountName = account, login = buttons[0], register = buttons[1], chip = chip, charge = buttons[2], loginEvent = new FsmEvent("LOGIN") })
   .AddTransition(Fsm.FINISHED, "Login").AddTransition("LOGIN", "Login");
// A failed login goes straight to Idle and skips the game login, header and jackpot states.
fsm.AddState("Login", new SDKWSLogin { accountNameInput = Input("Account Input", "demo").gameObject, passwordInput = Input("Password Input", "123456").gameObject,
    errorLabel = loginError.gameObject, successEvent = new FsmEvent("LOGGED IN"), failEvent = new FsmEvent("FAILED") })
   .AddTransition("LOGGED IN", "Game Login").AddTransition("FAILED", "Idle");
// A success goes on to the header. Finishing without OK goes to Idle, so the jackpots are not
// fetched.
fsm.AddState("Game Login", new WSLoginHK { successEvent = new FsmEvent("OK") })
   .AddTransition("OK", "Header").AddTransition(Fsm.FINISHED, "Idle");
fsm.AddState("Header", new LobbyUpdateScreen { accountName = account, login = buttons[0], register = buttons[1], chip = chip, trade = buttons[3], charge = buttons[2] })
   .AddTransition(Fsm.FINISHED, "Jackpots");
// Both outcomes end in Idle.
fsm.AddState("Jackpots", new WSGetGameInfo { successTarget = new FsmEventTarget(), successEvent = new FsmEvent("OK") })
   .AddTransition("OK", "Idle").AddTransition(Fsm.FINISHED, "Idle");
// Idle has no actions. It is the state that RunUntil waits for.
fsm.AddState("Idle");
Player.RunUntil(() => fsm.ActiveStateName == "Idle", 600);
Player.Run(100);

var state = GameState.GetInstance();
// Only children whose names end in "(Clone)" are listed, that is, the objects that were
// instantiated.
Console.WriteLine("Screens: " + string.Join(", ", root.transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)")).Select(t => t.name)));
Console.WriteLine("Settings: service " + state.serviceId + ", IAP " + (state.enableIAP ? "on" : "off") + ", hotline " + PlayerPrefs.GetString("hotline")
    + "; remote config " + (state.eachLine == null ? "not loaded" : state.eachLine.Count + " lines"));
// When not logged in, the error text is printed only if the error label is active.
Console.WriteLine("Lobby: " + (state.isLoggedIn ? accountLabel.text + ", chips " + chipText.text : "not logged in" + (loginError.gameObject.activeSelf ? " (" + loginError.text + ")" : ""))
    + "; free-play jackpot " + GameState.FormatLong(state.roomInfo[0].jackpot));
// Enumerable.Range(4, 8) yields the UI room ids 4 to 11: the TQ rooms, the TDK rooms and the
// 15-line room. The extra jackpot slots 12 and 13 are not printed.
Console.WriteLine("Jackpots: " + string.Join(", ", Enumerable.Range(4, 8).Select(i => i + ": " + GameState.FormatLong(state.roomInfo[i].jackpot))));
// Lists only the objects that are active, in the order login, register, charge, trade, account,
// chip.
Console.WriteLine("Buttons shown: " + string.Join(", ", buttons.Concat(new[] { account, chip }).Where(b => b.activeSelf).Select(b => b.name)));
