using GameServer;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests;

public class LobbyTests : Host
{
    /// <summary>Reads what the last message box call asked to show.</summary>
    class Box : MessageBoxBase
    {
        public static string Title => messageTitle;
        public static string Text => messageContent;
        public static int Buttons => buttons;
        public static HutongGames.PlayMaker.Fsm Callback => callbackFsm;
        public static void Clear() { messageTitle = messageContent = null; callbackFsm = null; }
    }

    public LobbyTests()
    {
        _ = Server; // Host starts the server (and sets GAME_SERVER) on the first use of Server
        Box.Clear();
    }

    static WSGetSettings Settings(PlayMakerFSM caller) =>
        new WSGetSettings { finishEvent = Ev("DONE"), notifyEvent = Ev("NOTIFY"), callbackFsm = caller.gameObject };

    [Fact]
    public void SettingsAreStoredAndANewerVersionOrANotificationIsShown()
    {
        var caller = Fsm("Caller");
        var fsm = RunAction(Settings(caller));
        Assert.Equal("10002", State.serviceId);
        Assert.Equal(GameServer.State.RatesText(Server.State.AwardCardRates), PlayerPrefs.GetString("awardCRates"));
        Assert.Equal(GameServer.State.RatesText(Server.State.AwardBankRates), PlayerPrefs.GetString("awardBRates"));
        Assert.Equal("http://www.gameservice.example:8998/Content/config.txt", PlayerPrefs.GetString("vqsResources"));
        Assert.Equal(Server.State.StartUpAds, PlayerPrefs.GetString("startUpAds"));
        Assert.Equal(0, PlayerPrefs.GetInt("urlLocal"));
        Assert.True(State.enableIAP);
        Assert.Equal(new[] { "DONE" }, fsm.ReceivedEvents.Except(new[] { "FINISHED" }));
        Assert.Null(Box.Text);

        Server.State.LatestVersion = 2;
        Server.State.VersionRequire = 1;
        try { fsm = RunAction(Settings(caller)); }
        finally { Server.State.LatestVersion = 1; Server.State.VersionRequire = 0; }
        Assert.Equal(1, PlayerPrefs.GetInt("urlLocal"));
        Assert.Equal(new[] { "MESSAGEBOX / Show", "NOTIFY" }, fsm.ReceivedEvents.Except(new[] { "FINISHED" }));
        Assert.Equal(("PHIÊN BẢN MỚI", Server.State.VersionMessage, 1), (Box.Title, Box.Text, HutongGames.PlayMaker.Fsm.EventData.IntData));
        Assert.Same(caller.Fsm, Box.Callback);

        Server.State.Notification = "Bảo trì lúc 2 giờ";
        try { fsm = RunAction(Settings(caller)); }
        finally { Server.State.Notification = null; }
        Assert.Equal(new[] { "MESSAGEBOX / Show", "NOTIFY" }, fsm.ReceivedEvents.Except(new[] { "FINISHED" }));
        Assert.Equal(("THÔNG BÁO", "Bảo trì lúc 2 giờ"), (Box.Title, Box.Text));
    }

    [Fact]
    public void InstallIsLogged()
    {
        RunAction(new MainInit { screenNames = new FsmString[] { "Lobby", "Intro" } }, Obj("Main"));
        RunAction(new WSLogInstall());
        Assert.Equal(new Install(State.serviceId, "cp01", AndroidDevice.androidId, AndroidDevice.imei, "1"), Server.State.Installs.Last());
    }
}
