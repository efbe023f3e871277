/*
 * Runs the boot and shared-UI PlayMaker actions against throwaway objects made by the Host base
 * class. It then asserts on the shared State, PlayerPrefs, the children created under a root, and
 * the events the owning FSM received. The tests cover reading the startup identifiers, a message
 * box round trip between a caller FSM and the box FSM, the static screen stack, object and screen
 * creation, and the lobby's first setup before and after login. State and
 * MainCreateScreen.screenStack are static and the actions change them, so the order of steps
 * inside each test matters.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

namespace Game.Tests;

public class BootTests : Host
{
    [Fact]
    public void MainInitReadsTheConfigAndCreatesTheScreens()
    {
        var root = Obj("Main");
        // Three names are given but only two clones are expected. The second run below differs
        // only in roomId, which shows how the last two names are chosen.
        RunAction(new MainInit { screenNames = new FsmString[] { "Lobby", "Ingame", "Intro" } }, root);

        // MainInit copies these four identifiers into State from the configuration it reads.
        Assert.Equal(new[] { "10001", "service-key", "cp01", "fb-app-0001" },
            new[] { State.serviceId, State.serviceKey, State.cpId, State.facebookId });
        // The device identifiers come from AndroidDevice, not from the configuration.
        Assert.Equal(AndroidDevice.androidId, State.deviceUid);
        Assert.Equal(AndroidDevice.imei, State.imei);
        Assert.Equal(new[] { "Lobby(Clone)", "Ingame(Clone)" }, Names(root));

        var again = Obj("Main2");
        // Zeroing roomId is the only change before the second run. With it, the third name is
        // created in place of the second.
        State.roomId = 0;
        RunAction(new MainInit { screenNames = new FsmString[] { "Lobby", "Ingame", "Intro" } }, again);
        Assert.Equal(new[] { "Lobby(Clone)", "Intro(Clone)" }, Names(again));
    }

    /// <summary>
    /// Lists the names of the direct children in sibling order, which the ordered assertions depend
    /// on.
    /// </summary>
    static string[] Names(GameObject go) => go.transform.Cast<Transform>().Select(t => t.name).ToArray();

    [Fact]
    public void MessageBoxShowsAndAnswersTheCaller()
    {
        // Builds what the message box actions expect: an outer object holding an inactive Box with
        // Title and Text labels and two button groups. A box FSM whose global events select the
        // Show, Accept and Decline states goes with it.
        var box = Obj("MessageBox");
        var inner = Obj("Box", box);
        inner.SetActive(false);
        var title = Widget<UILabel>("Title", inner);
        var text = Widget<UILabel>("Text", inner);
        var accept = Obj("Accept", inner);
        var acceptDecline = Obj("AcceptDecline", inner);
        var boxFsm = Fsm(owner: box).Fsm;
        boxFsm.AddState("Idle");
        boxFsm.AddState("Show", new MessageboxShowMessage { titleText = title.gameObject, messageText = text.gameObject, acceptButton = accept, acceptDeclineButton = acceptDecline });
        boxFsm.AddState("Accept", new MessageboxCallbackFsm { pressedButton = MessageboxCallbackFsm.PressedButton.AcceptButton, box = inner });
        boxFsm.AddState("Decline", new MessageboxCallbackFsm { pressedButton = MessageboxCallbackFsm.PressedButton.DeclineButton, box = inner });
        boxFsm.AddGlobalTransition("MESSAGEBOX / Show", "Show").AddGlobalTransition("ACCEPT", "Accept").AddGlobalTransition("DECLINE", "Decline");

        var caller = Fsm("Caller");
        // The caller passes itself as callbackFsm. After FINISHED it waits in Asked for the box to
        // answer with MESSAGEBOX / Accept or MESSAGEBOX / Decline.
        caller.Fsm.AddState("Ask", new CommonShowMessageBox { title = "", message = "Thoát game?", messageType = CommonShowMessageBox.MessageType.Confirmation, callbackFsm = caller.gameObject })
            .AddTransition(HutongGames.PlayMaker.Fsm.FINISHED, "Asked");
        caller.Fsm.AddState("Asked").AddTransition("MESSAGEBOX / Accept", "Yes").AddTransition("MESSAGEBOX / Decline", "No");
        caller.Fsm.AddState("Yes");
        caller.Fsm.AddState("No");
        // Runs two frames so that both FSMs can act on the request before the checks.
        Player.Run(2);

        Assert.True(inner.activeSelf);
        // A confirmation sets its own title although the caller passed an empty one. It shows the
        // two-button group rather than the single accept button.
        Assert.Equal("XÁC NHẬN", title.text);
        Assert.Equal("Thoát game?", text.text);
        Assert.True(acceptDecline.activeSelf);
        Assert.False(accept.activeSelf);

        // Declining on the box FSM sends the answer back to the caller, which moves to No, and the
        // box is hidden again.
        boxFsm.Event("DECLINE");
        Assert.Equal("No", caller.Fsm.ActiveStateName);
        Assert.False(inner.activeSelf);

        // A notification through the static helper has no caller FSM behind it. It gets its own
        // title and the single accept button, and accepting it leaves the caller in No.
        MessageBox.ShowNotification("Hết tiền");
        Assert.Equal("THÔNG BÁO", title.text);
        Assert.True(accept.activeSelf);
        boxFsm.Event("ACCEPT");
        Assert.Equal("No", caller.Fsm.ActiveStateName);
    }

    [Fact]
    public void ScreensAreCreatedOnceAndStacked()
    {
        var root = Obj("Main");
        // MainCreateScreen reads the screen name from the current event's string data.
        HutongGames.PlayMaker.Fsm.EventData.StringData = "InGame - LevelUp";
        RunAction(new MainCreateScreen(), root);
        RunAction(new LobbyCreateScreen(), root);
        // After both actions, root has one child while the stack holds two entries, with the
        // created screen on top.
        Assert.Single(root.transform.Cast<Transform>());
        Assert.Equal(2, MainCreateScreen.screenStack.Count);
        Assert.Equal("InGame - LevelUp(Clone)", MainCreateScreen.screenStack.Peek().name);

        // Enqueueing an explicit screen leaves it as the only entry, as Single proves.
        RunAction(new CommonEnqueueScreen { screen = root }, root);
        Assert.Same(root, MainCreateScreen.screenStack.Single());
        RunAction(new CommonDequeueScreen(), root);
        // The second dequeue runs on an empty stack and must not throw.
        RunAction(new CommonDequeueScreen(), root);
        Assert.Empty(MainCreateScreen.screenStack);

        var prefab = Obj("Coin");
        Widget<UILabel>("Label", prefab).text = "5";
        var parent = Obj("Parent");
        // The second call with the same prefab and parent adds no copy and does not reactivate the
        // inactive clone from the first call. The clone carries the prefab's label text.
        RunAction(new CommonCreateObject { prefab = prefab, parent = parent, active = false }, root);
        RunAction(new CommonCreateObject { prefab = prefab, parent = parent, active = true }, root);
        var copy = parent.transform.Find("Coin(Clone)");
        Assert.Single(parent.transform.Cast<Transform>());
        Assert.False(copy.gameObject.activeSelf);
        Assert.Equal("5", copy.Find("Label").GetComponent<UILabel>().text);

        // When resourceName is empty, the given object is instantiated. When the FsmGameObject
        // holds nothing, the screen is created from resourceName.
        RunAction(new CommonCreateScreen { gameObject = prefab, resourceName = "" }, root);
        RunAction(new CommonCreateScreen { gameObject = new FsmGameObject(), resourceName = "Settings" }, root);
        Assert.NotNull(root.transform.Find("Coin(Clone)"));
        Assert.NotNull(root.transform.Find("Settings(Clone)"));
    }

    [Fact]
    public void LobbyBeforeLoginSeedsFreePlayAndShowsLogin()
    {
        // Sound is stored as off, so the lobby must drive AudioListener.volume to zero.
        PlayerPrefs.SetInt("settings/sound", 0);
        PlayerPrefs.SetInt("settings/autoLogin", 1);
        var init = LobbyScreen();
        var fsm = RunAction(init);

        // Before login, the lobby seeds the free-play chips and bet entry in PlayerPrefs and fills
        // the first room's bet and jackpot.
        Assert.Equal(100000000, PlayerPrefs.GetInt("free/chips"));
        Assert.Equal("[1]", PlayerPrefs.GetString("free/bet"));
        Assert.Equal(10000, State.roomInfo[0].bet);
        Assert.Equal(50000000, State.roomInfo[0].jackpot);
        // While logged out, only the login and register objects are shown.
        Assert.True(init.login.Value.activeSelf && init.register.Value.activeSelf);
        Assert.False(init.chip.Value.activeSelf || init.charge.Value.activeSelf || init.accountName.Value.activeSelf);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Contains("LOGIN", fsm.ReceivedEvents);

        // After login, the earlier free/chips value of 5 is kept, the account name and chip widget
        // show, and no LOGIN event is sent.
        PlayerPrefs.SetInt("free/chips", 5);
        LogIn();
        init = LobbyScreen();
        fsm = RunAction(init);
        Assert.Equal(5, PlayerPrefs.GetInt("free/chips"));
        Assert.Equal("demo", init.accountName.Value.GetComponent<UILabel>().text);
        Assert.True(init.chip.Value.activeSelf);
        Assert.DoesNotContain("LOGIN", fsm.ReceivedEvents);
    }

    /// <summary>
    /// Each call returns a fresh action with objects of its own. The chip object carries a child
    /// label named MoneyAmount Label, preset to 1.
    /// </summary>
    static LobbyInitScreen LobbyScreen()
    {
        var chip = Obj("Chip");
        Widget<UILabel>("MoneyAmount Label", chip).text = "1";
        return new LobbyInitScreen
        {
            accountName = Widget<UILabel>("Account").gameObject, login = Obj("Login"), register = Obj("Register"),
            chip = chip, charge = Obj("Charge"), loginEvent = Ev("LOGIN"),
        };
    }
}
