/*
 * Tests the lobby, settings, inbox, chat, leaderboard, link-opening and login-routing actions
 * against the in-process game server that Host starts once for the whole run. Each test sets
 * server-side data through Server.State and client-side data through GameState and PlayerPrefs. It
 * then runs an action with RunAction or a hand-built FSM and reads back widget texts, object
 * activity, PlayerPrefs keys, received events and what the message box was asked to show. Server
 * settings that a test changes are restored in finally blocks, because the server and its accounts
 * outlive each test.
 */
using GameServer;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests;

/// <summary>
/// Host resets client state before each test, but the server and every account created on it
/// persist, so each NewPlayer name here is used by only one test.
/// </summary>
public class LobbyTests : Host
{
    /// <summary>Reads what the last message box call asked to show.</summary>
    class Box : MessageBoxBase
    {
        /// <summary>
        /// Exposes the statics MessageBoxBase sets when a box is requested, so tests can read the
        /// title, text, button count and the FSM that will receive the answer.
        /// </summary>
        public static string Title => messageTitle;
        public static string Text => messageContent;
        public static int Buttons => buttons;
        public static HutongGames.PlayMaker.Fsm Callback => callbackFsm;
        /// <summary>
        /// Resets the title, content and callback but not the button count, so a Buttons check only
        /// holds after a call that sets it.
        /// </summary>
        public static void Clear() { messageTitle = messageContent = null; callbackFsm = null; }
    }

    /// <summary>
    /// Message box fields are static and would otherwise carry over from an earlier test.
    /// </summary>
    public LobbyTests() => Box.Clear();

    /// <summary>
    /// The caller's FSM becomes the message box callback; tests compare Box.Callback with
    /// caller.Fsm.
    /// </summary>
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
        // urlLocal stays 0 while the server reports no newer version.
        Assert.Equal(0, PlayerPrefs.GetInt("urlLocal"));
        Assert.True(State.enableIAP);
        // Except treats both lists as sets and drops FINISHED, so on a plain run "DONE" is the
        // only other event, and no box is shown.
        Assert.Equal(new[] { "DONE" }, fsm.ReceivedEvents.Except(new[] { "FINISHED" }));
        Assert.Null(Box.Text);

        // LatestVersion 2 above the client's version, with VersionRequire 1, triggers the update
        // box. The finally restores 1 and 0 even if the run throws.
        Server.State.LatestVersion = 2;
        Server.State.VersionRequire = 1;
        try { fsm = RunAction(Settings(caller)); }
        finally { Server.State.LatestVersion = 1; Server.State.VersionRequire = 0; }
        Assert.Equal(1, PlayerPrefs.GetInt("urlLocal"));
        Assert.Equal(new[] { "MESSAGEBOX / Show", "NOTIFY" }, fsm.ReceivedEvents.Except(new[] { "FINISHED" }));
        // The box gets the title, the server's VersionMessage and an int event datum of 1.
        Assert.Equal(("PHIÊN BẢN MỚI", Server.State.VersionMessage, 1), (Box.Title, Box.Text, HutongGames.PlayMaker.Fsm.EventData.IntData));
        Assert.Same(caller.Fsm, Box.Callback);

        // A non-null server notification is shown under its own title through the same
        // box-then-"NOTIFY" path.
        Server.State.Notification = "Bảo trì lúc 2 giờ";
        try { fsm = RunAction(Settings(caller)); }
        finally { Server.State.Notification = null; }
        Assert.Equal(new[] { "MESSAGEBOX / Show", "NOTIFY" }, fsm.ReceivedEvents.Except(new[] { "FINISHED" }));
        Assert.Equal(("THÔNG BÁO", "Bảo trì lúc 2 giờ"), (Box.Title, Box.Text));
    }

    [Fact]
    public void InstallIsLogged()
    {
        // MainInit runs on a "Main" object first; the install record below then uses
        // State.serviceId.
        RunAction(new MainInit { screenNames = new FsmString[] { "Lobby", "Intro" } }, Obj("Main"));
        RunAction(new WSLogInstall());
        // The server's last Install must match field by field: service id, "cp01", the device's
        // Android id and IMEI, and "1".
        Assert.Equal(new Install(State.serviceId, "cp01", AndroidDevice.androidId, AndroidDevice.imei, "1"), Server.State.Installs.Last());
    }

    /// <summary>
    /// Each call builds a new WWWEvent with fresh output variables, so no run sees an earlier run's
    /// texture or error.
    /// </summary>
    static WWWEvent Ad() => new WWWEvent { storeTexture = new FsmTexture(), errorString = new FsmString(), progress = new FsmFloat(), isDone = Ev("DONE"), isError = Ev("ERROR") };

    [Fact]
    public void StartUpAdIsDownloadedCachedAndShown()
    {
        // Puts the server's ad JSON where WSGetSettings stores it, without running settings.
        PlayerPrefs.SetString("startUpAds", Server.State.StartUpAds);
        var background = Widget<UITexture>("Background");
        var fsm = Fsm().Fsm;
        fsm.AddState("Load", Ad()).AddTransition("DONE", "Show");
        fsm.AddState("Show", new EventInitScreen { Background = background, isDone = Ev("SHOWN"), isFail = Ev("FAIL") });
        // Stops once the screen action sends "SHOWN", or after 60 frames.
        Player.RunUntil(() => fsm.ReceivedEvents.Contains("SHOWN"), 60);
        Assert.Equal("http://www.gameservice.example:8998/Content/images/ads.png", WWW.requested.Last());
        Assert.Equal((1, "http://www.gameservice.example:8998/event"), (PlayerPrefs.GetInt("haveEvent"), PlayerPrefs.GetString("urlAdsLink")));
        Assert.Same(State.AdsTextures, background.mainTexture);
        // The downloaded bytes are cached as Ads.png under persistentDataPath.
        Assert.Equal(Server.BlankPng, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "Ads.png")));

        RunAction(Ad());
        Assert.StartsWith("file://", WWW.requested.Last());
        Assert.Equal(1, PlayerPrefs.GetInt("haveEvent"));

        // An empty pic makes no request and sets haveEvent to 0 but leaves the earlier urlAdsLink
        // in place, even though this JSON carries another link; the action ends with "ERROR".
        PlayerPrefs.SetString("startUpAds", "{\"pic\":\"\",\"link\":\"http://other\"}");
        int requests = WWW.requested.Count;
        var run = RunAction(Ad());
        Assert.Equal((0, "http://www.gameservice.example:8998/event"), (PlayerPrefs.GetInt("haveEvent"), PlayerPrefs.GetString("urlAdsLink")));
        Assert.Equal(requests, WWW.requested.Count);
        Assert.Contains("ERROR", run.ReceivedEvents);

        // A failed download is tried again on the next start, not read from the old Ads.png.
        PlayerPrefs.SetString("startUpAds", "{\"pic\":\"http://www.gameservice.example:8998/missing\",\"link\":\"\"}");
        // The retry after an error requests the same remote URL again.
        Assert.Contains("ERROR", RunAction(Ad()).ReceivedEvents);
        RunAction(Ad());
        Assert.Equal("http://www.gameservice.example:8998/missing", WWW.requested.Last());
    }

    [Fact]
    public void LobbyBannersAreBuiltFromTheList()
    {
        State.enableIAP = true;
        PlayerPrefs.SetString("lobbyEvents", Server.State.LobbyEvents);
        var prefab = Obj("Banner");
        foreach (var label in new[] { "Label - code", "Label - url", "Label - title" }) Widget<UILabel>(label, prefab);
        Widget<UITexture>("Sprite", prefab);
        var parent = Obj("Banners");
        // Builds a new banner action each call against the same parent, so rows from earlier runs
        // stay under it.
        WWWLobbyEvent Banners() => new WWWLobbyEvent
        {
            TextureReview = new Texture2D(), tableEvent = parent.AddComponent<UITable>(), eventPrefab = prefab, eventParent = parent.transform,
            storeTexture = new FsmTexture(), errorString = new FsmString(), progress = new FsmFloat(), isDone = Ev("DONE"), isError = Ev("ERROR"),
        };
        // Reads the text of label child `label` of banner row i.
        string Text(int i, string label) => parent.transform.GetChild(i).Find(label).GetComponent<UILabel>().text;

        Assert.Contains("DONE", RunAction(Banners()).ReceivedEvents);
        // The server list yields two banner rows.
        Assert.Equal(2, parent.transform.childCount);
        Assert.Equal(("I", "http://www.gameservice.example:8998/event/0", "Nạp thẻ nhận thưởng"), (Text(0, "Label - code"), Text(0, "Label - url"), Text(0, "Label - title")));
        // The second banner has an empty code.
        Assert.Equal(("", "Đua top tuần"), (Text(1, "Label - code"), Text(1, "Label - title")));
        // Banner images are cached per index, so "Event1.png" is the second banner's file.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Event1.png")));
        // The list just shown is copied to "lobbyEventsLocal".
        Assert.Equal(Server.State.LobbyEvents, PlayerPrefs.GetString("lobbyEventsLocal"));

        // An empty list ends with "ERROR" and adds no rows.
        PlayerPrefs.SetString("lobbyEvents", "[]");
        Assert.Contains("ERROR", RunAction(Banners()).ReceivedEvents);
        Assert.Equal(2, parent.transform.childCount);

        // With IAP off a third row is added, carrying a title that is not from the server list.
        State.enableIAP = false;
        Assert.Contains("DONE", RunAction(Banners()).ReceivedEvents);
        Assert.Equal("Vương Quốc May Mắn", Text(2, "Label - title"));

        // A failed banner download is tried again, not read from the old Event0.png.
        State.enableIAP = true;
        PlayerPrefs.SetString("lobbyEvents", "[{\"image\":\"http://www.gameservice.example:8998/missing\",\"web\":\"\",\"title\":\"\"}]");
        Assert.Contains("ERROR", RunAction(Banners()).ReceivedEvents);
        RunAction(Banners());
        Assert.Equal("http://www.gameservice.example:8998/missing", WWW.requested.Last());
    }

    /// <summary>
    /// Builds a UILabel with a UILabelIncrement on the same object, the form the lobby's chip and
    /// jackpot counters take.
    /// </summary>
    static UILabelIncrement Counter(string name, GameObject parent = null)
    {
        var label = Widget<UILabel>(name, parent);
        return label.gameObject.AddComponent<UILabelIncrement>();
    }

    [Fact]
    public void LobbyHeaderShowsTheLoggedInPlayer()
    {
        var account = LogIn();
        State.userInfo.displayName = "Demo";
        State.enableIAP = false;
        var chip = Obj("Chip");
        var money = Counter("MoneyAmount Label", chip);
        var chips = Counter("Chips");
        var update = new LobbyUpdateScreen { accountName = Widget<UILabel>("Account").gameObject, login = Obj("Login"), register = Obj("Register"), chip = chip, trade = Obj("Trade"), charge = Obj("Charge") };
        RunAction(update);
        RunAction(new LobbyUpdateChipsText(), chips.gameObject);
        // 100 frames pass before the counter texts are read.
        Player.Run(100);
        Assert.Equal("Demo", update.accountName.Value.GetComponent<UILabel>().text);
        Assert.Equal(GameState.FormatLong(account.Chips), money.GetComponent<UILabel>().text);
        Assert.Equal(GameState.FormatLong(account.Chips), chips.GetComponent<UILabel>().text);
        // Logged in with IAP off, the trade, login and register entries are hidden and the chip
        // block is shown.
        Assert.False(update.trade.Value.activeSelf || update.login.Value.activeSelf || update.register.Value.activeSelf);
        Assert.True(chip.activeSelf);
    }

    [Fact]
    public void LobbyJackpotsComeFromTheGameInfo()
    {
        var room = Counter("Jackpot 15 lines");
        // Seeds the label with "0" so the init action can be seen clearing it to "".
        room.GetComponent<UILabel>().text = "0";
        RunAction(new LobbyInitJackpotText(), room.gameObject);
        Assert.Equal("", room.GetComponent<UILabel>().text);
        var fsm = Fsm(owner: room.gameObject).Fsm;
        // WSGetGameInfo sends "GOT" to its own FSM, which then runs the jackpot text update for
        // room 11.
        fsm.AddState("Info", new WSGetGameInfo { successTarget = new FsmEventTarget(), successEvent = Ev("GOT") }).AddTransition("GOT", "Show");
        fsm.AddState("Show", new LobbyUpdateJackpotText { roomId = 11 });
        Player.Run(100);
        // Room 11's label shows SlotJackpots[301], while roomInfo[4] takes the value stored under
        // key 101.
        Assert.Equal(GameState.FormatLong(Server.State.SlotJackpots[301]), room.GetComponent<UILabel>().text);
        Assert.Equal(Server.State.SlotJackpots[101], State.roomInfo[4].jackpot);
        Assert.Equal(("Demo 2", 9_500_000), (State.roomInfo[5].nameWinjackpot, State.roomInfo[5].chipWinjackpot));
        // A room with no recorded jackpot winner has an empty winner name.
        Assert.Equal("", State.roomInfo[4].nameWinjackpot);
    }

    [Fact]
    public void ChoosingARoomAsksForLoginAndQuittingAsksToConfirm()
    {
        var caller = Fsm("Caller");
        var fsm = RunAction(new LobbyBeforeJoinRoom { callbackFsm = caller.gameObject, loggedInEvent = Ev("JOIN") });
        // Without a login the action asks to log in with a two-button confirm box and does not
        // send "JOIN".
        Assert.Equal(("XÁC NHẬN", "Bạn chưa đăng nhập vào game. Đăng nhập bây giờ?", 2), (Box.Title, Box.Text, Box.Buttons));
        Assert.Same(caller.Fsm, Box.Callback);
        Assert.DoesNotContain("JOIN", fsm.ReceivedEvents);

        LogIn();
        Assert.Contains("JOIN", RunAction(new LobbyBeforeJoinRoom { callbackFsm = caller.gameObject, loggedInEvent = Ev("JOIN") }).ReceivedEvents);
        State.enableIAP = false;
        // Choosing room 11 with IAP off sets roomId and sets the player's chips to 100,000,000.
        RunAction(new LobbyChooseRoom { roomId = 11 });
        Assert.Equal((11, 100000000L), (State.roomId, State.userInfo.chips));

        RunAction(new LobbyConfirmQuit { callbackFsm = caller.gameObject });
        Assert.Equal(("XÁC NHẬN", "Bạn có chắc chắn muốn thoát khỏi game không?"), (Box.Title, Box.Text));
    }

    [Fact]
    public void BalanceComesFromTheServerOrTheFreeRoom()
    {
        var account = LogIn();
        State.roomId = 11;
        State.userInfo.chips = 0;
        var fsm = RunAction(new WSGetUserInfo { successTarget = new FsmEventTarget(), successEvent = Ev("OK") });
        // In a paid room, chips and coins come from the server account.
        Assert.Equal((account.Chips, account.Coins), (State.userInfo.chips, State.userInfo.coins));
        Assert.Contains("OK", fsm.ReceivedEvents);

        // In free play (room 0) the balance comes from PlayerPrefs "free/chips" and coins are 0.
        State.roomId = 0;
        PlayerPrefs.SetInt("free/chips", 777);
        RunAction(new WSGetUserInfo { successTarget = new FsmEventTarget(), successEvent = Ev("OK") });
        Assert.Equal((777L, 0L), (State.userInfo.chips, State.userInfo.coins));
    }

    [Fact]
    public void LevelShowsInTheLobbyAndOpensTheLevelUpScreen()
    {
        var account = LogIn();
        var level = Server.State.LevelOf(account);
        (level.Value, level.Lines, level.Reward) = (3, 1200, "Thưởng 50.000 Sao");
        var main = Obj("Main");
        var screens = Fsm(owner: main).Fsm;
        screens.AddState("Idle");
        // MainCreateScreen runs whenever "MACHINE / Create Screen" arrives, which is how the
        // level-up screen gets pushed.
        screens.AddState("Create", new MainCreateScreen()).AddTransition("FINISHED", "Idle");
        screens.AddGlobalTransition("MACHINE / Create Screen", "Create");
        var levelObject = Obj("Level");
        var bar = Widget<UISprite>("Bar");
        var text = Widget<UILabel>("Level Text");
        var fsm = Fsm().Fsm;
        fsm.AddState("Get", new WSGetUserLevel { successTarget = new FsmEventTarget(), successEvent = Ev("OK") }).AddTransition("OK", "Show");
        fsm.AddState("Show", new LobbyUpdateLevel { levelObject = levelObject, levelText = text.gameObject, levelProgress = bar.gameObject, maxProgressValue = 246 });
        // Three frames are enough for WSGetUserLevel to reply and the "OK" event to run
        // LobbyUpdateLevel.
        Player.Run(3);
        Assert.Equal("Cấp 3", text.text);
        Assert.True(levelObject.activeSelf);
        // The bar width is lines × maxProgressValue / 3000 in integer arithmetic: 1200 × 246 =
        // 295200, and 295200 / 3000 = 98.
        Assert.Equal(1200 * 246 / 3000, bar.width);
        // Once fetched, the server-side reward text is empty, and the level-up screen was pushed
        // onto MainCreateScreen.screenStack.
        Assert.Equal("", level.Reward);
        Assert.Equal("InGame - LevelUp(Clone)", MainCreateScreen.screenStack.Peek().name);

        var texts = new[] { Widget<UILabel>("New Level"), Widget<UILabel>("Reward") };
        RunAction(new IngameInitLevelUpScreen { levelText = texts[0].gameObject, rewardText = texts[1].gameObject });
        // The level-up screen shows the level and the reward, and leaves userInfo.reward empty.
        Assert.Equal(("3", "Thưởng 50.000 Sao", ""), (texts[0].text, texts[1].text, State.userInfo.reward));
        var tip = Widget<UILabel>("Tooltip");
        RunAction(new CommonUpdateLevelTooltip { tooltipText = tip.gameObject, tooltipRect = bar.gameObject });
        // The tooltip uses dots as thousands separators, and the bar's width ends up 15 more than
        // the tooltip label's.
        Assert.Equal(("1.200 / 3.000", tip.width + 15), (tip.text, bar.width));
    }

    /// <summary>A new account of the server, logged in.</summary>
    static Account NewPlayer(string name, params InboxMessage[] inbox)
    {
        // Creates the account with no email or phone and 5000 Acc1Chips, sets its inbox to the
        // given messages, then logs it in.
        Server.State.Create(name, "123456", null, null, "Người chơi " + name, true).Acc1Chips = 5000;
        Server.State.Inbox[name] = inbox.ToList();
        return LogIn(name);
    }

    [Fact]
    public void UnreadCountShowsOnTheBadges()
    {
        NewPlayer("unread", new InboxMessage("A", DateTime.Now, "a"), new InboxMessage("B", DateTime.Now, "b"));
        var indicator = Widget<UILabel>("Indicator");
        var settingsCount = Widget<UILabel>("Settings Count");
        var badge = Obj("Badge");
        var badgeText = Widget<UILabel>("Count", badge);
        var badges = Fsm("Badges").Fsm;
        badges.AddState("Idle");
        badges.AddState("Update", new CommonUpdateIndicator { indicator = indicator.gameObject }, new SettingsUpdateNewMessages { newMessageLabel = settingsCount.gameObject },
            new LobbyUpdateInboxCount { inboxIndicatorObj = badge });
        badges.AddGlobalTransition("NEW", "Update");
        // The check action sends "NEW" to the badges FSM, not to its own FSM.
        var check = RunAction(new WSCheckNewUserMessages { NewMessageEvent = Ev("NEW") });

        // The unread count is kept in a static on WSCheckNewUserMessages, which the badge actions
        // read.
        Assert.Equal(2, WSCheckNewUserMessages.newMessages);
        Assert.DoesNotContain("NEW", check.ReceivedEvents);
        Assert.Equal("Update", badges.ActiveStateName);
        // Ending on FINISHED shows that all three actions in the Update state completed.
        Assert.Equal("FINISHED", badges.ReceivedEvents.Last());
        Assert.True(indicator.gameObject.activeSelf && badge.activeSelf);
        Assert.Equal(("2", "2"), (settingsCount.text, badgeText.text));
    }

    [Fact]
    public void InboxListsTheMessages()
    {
        var inbox = Obj("Inbox");
        var table = Widget<UITable>("Table", inbox);
        var none = Widget<UILabel>("No Message", inbox);
        var item = Obj("Item");
        foreach (var label in new[] { "Title", "Date", "Message" }) Widget<UILabel>(label, item);
        // Runs WSGetUserMessages on the inbox object and returns the FSM so the caller can check
        // "OK" or "FAIL".
        Fsm Read() => RunAction(new WSGetUserMessages
        {
            messageTable = table.gameObject, messageItemPrefab = item, noMessageLabel = none.gameObject, scrollView = inbox.AddComponent<UIScrollView>(),
            successEvent = Ev("OK"), failEvent = Ev("FAIL"),
        }, inbox);

        var account = NewPlayer("reader", new InboxMessage("Chào mừng", new DateTime(2016, 5, 1, 9, 30, 0), "Chào bạn!"));
        Assert.Contains("OK", Read().ReceivedEvents);
        Assert.Contains("OK", Read().ReceivedEvents);
        // Reading twice still leaves one row, so the table is rebuilt on each read rather than
        // appended to.
        Assert.Equal(1, table.transform.childCount);
        var row = table.transform.GetChild(0);
        // Dates are shown as day-month-year hours:minutes, e.g. 01-05-2016 09:30.
        Assert.Equal(("Chào mừng", "01-05-2016 09:30", "Chào bạn!"),
            (row.Find("Title").GetComponent<UILabel>().text, row.Find("Date").GetComponent<UILabel>().text, row.Find("Message").GetComponent<UILabel>().text));
        Assert.True(table.gameObject.activeSelf && !none.gameObject.activeSelf);
        // Listing the inbox marks every message read on the server.
        Assert.All(Server.State.InboxOf(account), m => Assert.True(m.Read));

        NewPlayer("empty");
        Assert.Contains("OK", Read().ReceivedEvents);
        // An empty inbox hides the table and shows the "No Message" label instead.
        Assert.True(none.gameObject.activeSelf && !table.gameObject.activeSelf);
    }

    [Fact]
    public void ChatFeedAppendsNewLinesAndKeepsFifty()
    {
        var account = NewPlayer("chatter");
        var content = Obj("Chat");
        content.AddComponent<UIScrollView>();
        var text = Widget<UILabel>("Content Text", content);
        var bar = Widget<UIScrollBar>("Scroll Bar");
        var fsm = Fsm().Fsm;
        // Get fetches once and then waits in Wait until "POLL" sends it back for another fetch.
        fsm.AddState("Get", new WSGetChat { chatContent = content, scrollBar = bar }).AddTransition("FINISHED", "Wait");
        fsm.AddState("Wait").AddTransition("POLL", "Get");
        // Colour markup in a sent message is not shown; the line appears as the sender's display
        // name in [96FFFF], then the plain text.
        Server.State.AddChat(account, "[FF0000]xin chào[-]");
        Player.Run(2);
        Assert.EndsWith("[96FFFF]Người chơi chatter[-]: xin chào\r\n", text.text);
        // After new text arrives, the scroll bar is moved to the end (1).
        Assert.Equal(1f, bar.value);

        // 61 lines exist after these 60, but the feed keeps only the newest 50, ending with "dòng
        // 59".
        for (int i = 0; i < 60; i++) Server.State.AddChat(account, "dòng " + i);
        fsm.Event("POLL");
        Player.Run(2);
        var lines = text.text.Split("\r\n", StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(50, lines.Length);
        Assert.Equal("[96FFFF]Người chơi chatter[-]: dòng 59", lines.Last());
    }

    [Fact]
    public void LeaderboardShowsTheRichestInColour()
    {
        var board = Widget<UILabel>("Leaderboard");
        RunAction(new WSGetLeaderboard { leaderboardContent = board.gameObject, errorFsm = Fsm("Error").gameObject });
        var top = Server.State.Accounts.Values.MaxBy(a => a.Chips);
        // The leaderboard starts with rank 1 in the colour [F87C08FF] and shows the richest
        // account's formatted chips, with no <b> markup.
        Assert.StartsWith("1. [F87C08FF]", board.text);
        Assert.Contains($"[-] {GameState.FormatLong(top.Chips)}\r\n", board.text);
        Assert.DoesNotContain("<b>", board.text);
    }

    /// <summary>
    /// Builds a labelled button at a local position, for the menu-layout actions to move or hide.
    /// </summary>
    static GameObject Item(string name, float y = 0, float x = 0)
    {
        var label = Widget<UILabel>(name);
        label.gameObject.AddComponent<UIButton>();
        label.transform.localPosition = new Vector3(x, y, 0);
        return label.gameObject;
    }

    [Fact]
    public void SettingsMenuFollowsLoginRoomSoundAndIAP()
    {
        var on = new Color(0, 1, 0);
        var off = new Color(1, 0, 0);
        var items = new[] { "Account", "Login", "Transfers", "Exchange", "Trades", "Inbox", "Sell", "Chat" }.ToDictionary(n => n, n => Item(n));
        var indicator = Item("Indicator");
        var sound = Widget<UISprite>("Sound");
        // A stored sound setting of 0 makes the init actions show the "sound-off" icon.
        PlayerPrefs.SetInt("settings/sound", 0);
        // Variant 0 builds SettingsInitScreen, 12 builds SettingsInitScreen12, and any other value
        // builds SettingsInitScreen3Q. Only the last two take the enable and disable colours.
        FsmStateAction Init(int variant) => variant switch
        {
            0 => new SettingsInitScreen { accountName = items["Account"], login = items["Login"], transferHistory = items["Transfers"], exchangeCoin = items["Exchange"], tradeHistory = items["Trades"], inbox = items["Inbox"], inboxIndicator = indicator, sellCoin = items["Sell"], soundIcon = sound.gameObject, chat = items["Chat"] },
            12 => new SettingsInitScreen12 { accountName = items["Account"], login = items["Login"], transferHistory = items["Transfers"], exchangeCoin = items["Exchange"], tradeHistory = items["Trades"], sellCoin = items["Sell"], soundIcon = sound.gameObject, colorEnable = on, colorDisable = off },
            _ => new SettingsInitScreen3Q { accountName = items["Account"], login = items["Login"], transferHistory = items["Transfers"], exchangeCoin = items["Exchange"], tradeHistory = items["Trades"], inbox = items["Inbox"], inboxIndicator = indicator, sellCoin = items["Sell"], soundIcon = sound.gameObject, chat = items["Chat"], colorEnable = on, colorDisable = off },
        };
        string Text(string n) => items[n].GetComponent<UILabel>().text;
        bool Enabled(string n) => items[n].GetComponent<UIButton>().isEnabled;

        RunAction(Init(0));
        Assert.Equal(("TÀI KHOẢN", "Đăng nhập", "sound-off"), (Text("Account"), Text("Login"), sound.spriteName));
        // Logged out, the account-only entries are disabled and the chat entry and inbox indicator
        // are hidden.
        Assert.False(Enabled("Transfers") || Enabled("Inbox") || Enabled("Sell") || items["Chat"].activeSelf || indicator.activeSelf);
        Assert.Equal(new Color(0.7f, 0.7f, 0.7f), items["Trades"].GetComponent<UILabel>().color);

        LogIn();
        State.userInfo.displayName = "Demo";
        State.roomId = 11;
        // 120 unread messages are shown as "99*", which caps the indicator text.
        WSCheckNewUserMessages.newMessages = 120;
        RunAction(Init(3));
        Assert.Equal(("Demo", "Đăng xuất", "99*"), (Text("Account"), Text("Login"), indicator.GetComponent<UILabel>().text));
        Assert.True(Enabled("Exchange") && Enabled("Inbox") && items["Chat"].activeSelf && indicator.activeSelf);
        Assert.Equal(on, items["Sell"].GetComponent<UILabel>().color);
        State.isLoggedIn = false;
        // Once logged out, the 12 variant marks the transfers entry with the disable colour and
        // disables its button.
        RunAction(Init(12));
        Assert.Equal((off, false), (items["Transfers"].GetComponent<UILabel>().color, Enabled("Transfers")));
        RunAction(new SettingsShowStarSafe());

        State.enableIAP = true;
        var (trade, below1, below2) = (Item("Trade", 0), Item("Help", -50), Item("About", -100));
        // With IAP on, SettingsHideMenu leaves the item visible.
        RunAction(new SettingsHideMenu { itemToHide = trade, belowObjects = new FsmGameObject[] { below1, below2 } });
        Assert.True(trade.activeSelf);
        RunAction(new SettingsHideMenuAndroid { itemToHide = trade, belowObjects = new FsmGameObject[] { below1, below2 } });
        Assert.False(trade.activeSelf);
        // The Android variant hides the item and moves each object below it up by one gap of 50:
        // -50 becomes 0 and -100 becomes -50.
        Assert.Equal((0f, -50f), (below1.transform.position.y, below2.transform.position.y));
        State.enableIAP = false;
        var (charge, right) = (Item("Charge", 0, 0), Item("Gift", 0, 80));
        // With IAP off the horizontal variant hides the charge item and moves the item to its
        // right from x 80 to 0.
        RunAction(new SettingsHideMenuHorizontal { itemToHide = charge, belowObjects = new FsmGameObject[] { right } });
        Assert.Equal((false, 0f), (charge.activeSelf, right.transform.position.x));
        var (menu, dict) = (Item("Menu"), Item("Dict", 30, 40));
        RunAction(new SettingsFixPosition { itemToSet = menu, itemDict = dict, itemDictAndroid = Item("DictAndroid"), itemCharge = charge });
        // The menu item takes the dictionary item's position, and the charge item is placed at
        // local (0, 10, 0).
        Assert.Equal((new Vector3(40, 30, 0), new Vector3(0, 10, 0)), (menu.transform.position, charge.transform.localPosition));
    }

    [Fact]
    public void SoundToggles()
    {
        var icon = Widget<UISprite>("Sound");
        RunAction(new SettingsToggleSound { soundIcon = icon.gameObject });
        // Each toggle flips the icon, AudioListener.volume and PlayerPrefs "settings/sound"
        // together.
        Assert.Equal(("sound-off", 0f, 0), (icon.spriteName, AudioListener.volume, PlayerPrefs.GetInt("settings/sound")));
        RunAction(new SettingsToggleSound { soundIcon = icon.gameObject });
        Assert.Equal(("sound-on", 1f, 1), (icon.spriteName, AudioListener.volume, PlayerPrefs.GetInt("settings/sound")));
    }

    [Fact]
    public void LogoutAsksFirstThenEndsTheSession()
    {
        LogIn();
        string token = State.userInfo.token;
        PlayerPrefs.SetString("password", "123456");
        var fsm = Fsm().Fsm;
        fsm.AddState("Button", new SettingsLoginLogout { leaveRoomEvent = Ev("LEAVE"), refreshLobbyEvent = Ev("REFRESH"), isConfirmed = new FsmBool() })
            .AddTransition("FINISHED", "Asked").AddTransition("REFRESH", "Lobby").AddTransition("LEAVE", "Lobby");
        fsm.AddState("Asked").AddTransition("MESSAGEBOX / Accept", "Button");
        fsm.AddState("Lobby");
        // The first frame only asks for confirmation and goes to Asked; the session is still open
        // on the server.
        Player.Run(1);
        Assert.Equal(("Asked", "Bạn có chắc chắn muốn đăng xuất không?"), (fsm.ActiveStateName, Box.Text));
        Assert.True(Server.State.Sessions.ContainsKey(token));

        // Accepting through the box's callback FSM sends the machine back to Button, which then
        // logs out.
        Box.Callback.Event("MESSAGEBOX / Accept");
        // Logging out clears isLoggedIn, auto-login and the stored password, and "REFRESH" returns
        // to the lobby.
        Assert.Equal(("Lobby", false, 0, ""), (fsm.ActiveStateName, State.isLoggedIn, PlayerPrefs.GetInt("settings/autoLogin"), PlayerPrefs.GetString("password")));
        Assert.Contains("REFRESH", fsm.ReceivedEvents);
        Assert.False(Server.State.Sessions.ContainsKey(token));

        State.roomId = 11;
        // Logged out but inside room 11, the action sends "LEAVE" instead, and auto-login is set
        // to 1.
        Assert.Contains("LEAVE", RunAction(new SettingsLoginLogout { leaveRoomEvent = Ev("LEAVE"), refreshLobbyEvent = Ev("REFRESH"), isConfirmed = new FsmBool() }).ReceivedEvents);
        Assert.Equal(1, PlayerPrefs.GetInt("settings/autoLogin"));
    }

    /// <summary>
    /// Runs the action and returns its events, dropping FINISHED and the box request so only
    /// routing events remain.
    /// </summary>
    static string[] Events(FsmStateAction action) => RunAction(action).ReceivedEvents.Where(e => e != "FINISHED" && e != "MESSAGEBOX / Show").ToArray();

    [Fact]
    public void RoutingFollowsTheStateAndTheEventLinksOpen()
    {
        Assert.Equal(new[] { "NO" }, Events(new SLKCheckLogin { IsTrue = Ev("YES"), IsFalse = Ev("NO") }));
        LogIn();
        Assert.Equal(new[] { "YES" }, Events(new SLKCheckLogin { IsTrue = Ev("YES"), IsFalse = Ev("NO") }));
        State.enableIAP = true;
        Assert.Equal(new[] { "YES" }, Events(new SLKCheckEnableIAP { IsTrue = Ev("YES"), IsFalse = Ev("NO") }));
        Assert.Equal(new[] { "NO" }, Events(new AWSCheckEnable { IsTrue = Ev("YES"), IsFalse = Ev("NO") }));

        // Running settings and the ad action first fills PlayerPrefs with the event flag and links
        // that the SLK actions read.
        RunAction(Settings(Fsm("Caller")));
        RunAction(Ad());
        // The event screen is cloned under VQS / Camera-gui / Anchor, so that path is built first.
        var anchor = Obj("Anchor", Obj("Camera-gui", Obj("VQS")));
        RunAction(new SLKCheckHaveEvent { eventScreen = Obj("Event Screen") });
        Assert.Equal("Event Screen(Clone)", anchor.transform.GetChild(0).name);
        RunAction(new SLKOpenUrlEvent());
        Assert.Equal("http://www.gameservice.example:8998/event", Application.openedUrls.Last());
        RunAction(new SLKOpenUrlUpdate());
        Assert.Equal("http://www.gameservice.example:8998/download", Application.openedUrls.Last());
    }

    [Fact]
    public void LinksOpenInTheBrowserOrTheWebView()
    {
        RunAction(new ApplicationOpenUrl { url = "http://example.com/a", WebWindowTitle = "A" });
        Assert.Equal("http://example.com/a", Application.openedUrls.Last());
        // Code "W" opens the URL in the browser, while code "I" opens the popup web view at 1152 ×
        // 648.
        RunAction(new ApplicationOpenUrlOnWebView { url = "http://example.com/b", code = "W" });
        Assert.Equal("http://example.com/b", Application.openedUrls.Last());
        RunAction(new ApplicationOpenUrlOnWebView { url = "http://example.com/c", code = "I" });
        Assert.Equal(("http://example.com/c", 1152, 648), (PopupWebView.LastUrl, PopupWebView.LastWidth, PopupWebView.LastHeight));

        PlayerPrefs.SetString("vqsResources", "http://www.gameservice.example:8998/Content/config.txt");
        // Loading the config pointed to by "vqsResources" supplies the help page address used
        // next.
        RunAction(new SDKLoadConfig { storeTexture = new FsmTexture(), errorString = new FsmString(), progress = new FsmFloat() });
        RunAction(new ApplicationOpenUrlHelpOnWebView());
        Assert.Equal("http://www.gameservice.example:8998/Content/help.html", PopupWebView.LastUrl);
    }

    [Fact]
    public void CompanionAppOpensOnTheScreenOrIsLaunched()
    {
        var account = LogIn();
        var u = State.userInfo;
        AndroidDevice.installedApps.Add("vn.seltarex.vqmmplus");
        // The companion package is marked installed only for this run; the finally removes it so
        // later runs see it missing.
        try { RunAction(new ApplicationOpenApp { sOpen = ScreenOpen.Charging }); }
        finally { AndroidDevice.installedApps.Remove("vn.seltarex.vqmmplus"); }
        // With the app installed, a VIEW intent is started whose query carries the session token,
        // screen name and account fields, and the package name is passed as the target.
        Assert.Equal($"android.intent.action.VIEW vqmmplusapp://?token={u.token}&screen=Charging&username=demo&phone=&accessid={u.accessId}&displayname=&userid={account.UserId}"
            + $"&email=&chips={u.chips}&coins=0&acc1chips=0&acc2chips=0 vn.seltarex.vqmmplus", AndroidDevice.started.Last());

        // The display name is percent-encoded as UTF-8, so spaces, "&" and "#" cannot break the
        // query.
        u.displayName = "Hà & Hải #1";
        AndroidDevice.installedApps.Add("vn.seltarex.vqmmplus");
        try { RunAction(new ApplicationOpenApp { sOpen = ScreenOpen.Charging }); }
        finally { AndroidDevice.installedApps.Remove("vn.seltarex.vqmmplus"); }
        Assert.Contains("&displayname=H%C3%A0%20%26%20H%E1%BA%A3i%20%231&userid=", AndroidDevice.started.Last());

        int started = AndroidDevice.started.Count;
        // Opening the Home screen launches the app through AppLauncher and starts no intent.
        RunAction(new ApplicationOpenApp { sOpen = ScreenOpen.Home });
        Assert.Equal("LaunchApp:vn.seltarex.vqmmplus", AppLauncher.AndroidAppLauncher.LastLaunch);
        Assert.Equal(started, AndroidDevice.started.Count);
    }

    [Fact]
    public void RefusalsGoToTheFailEventsAndABox()
    {
        // With gameVersion 0, settings still finish with "DONE" but show no box and leave
        // "vqsResources" empty.
        State.gameVersion = 0;
        Assert.Equal(new[] { "DONE" }, Events(Settings(Fsm("Caller"))));
        Assert.Equal((null, ""), (Box.Text, PlayerPrefs.GetString("vqsResources")));

        LogIn();
        State.roomId = 11;
        // An unknown token with requireLoginIfError logs the player out, turns off auto-login and
        // shows the session box on errorFsm.
        State.userInfo.token = "expired";
        PlayerPrefs.SetInt("settings/autoLogin", 1);
        var errorFsm = Fsm("Error");
        Assert.Equal(new[] { "FAIL" }, Events(new WSGetUserInfo { errorFsm = errorFsm.gameObject, requireLoginIfError = true,
            successTarget = new FsmEventTarget(), successEvent = Ev("OK"), failTarget = new FsmEventTarget(), failEvent = Ev("FAIL") }));
        Assert.Equal((false, 0), (State.isLoggedIn, PlayerPrefs.GetInt("settings/autoLogin")));
        Assert.Equal(("Phiên đăng nhập không hợp lệ, bạn hãy đăng nhập lại", errorFsm.Fsm), (Box.Text, Box.Callback));
        Assert.Equal(new[] { "FAIL" }, Events(new WSGetUserLevel { successTarget = new FsmEventTarget(), successEvent = Ev("OK"), failTarget = new FsmEventTarget(), failEvent = Ev("FAIL") }));

        // Box is cleared so the next assertion shows that WSGetUserMessages raised the box itself.
        Box.Clear();
        var inbox = Obj("Inbox");
        var table = Widget<UITable>("Table", inbox);
        Assert.Equal(new[] { "FAIL" }, Events(new WSGetUserMessages { messageTable = table.gameObject, messageItemPrefab = Obj("Item"), noMessageLabel = Obj("None"),
            scrollView = inbox.AddComponent<UIScrollView>(), successEvent = Ev("OK"), failEvent = Ev("FAIL") }));
        Assert.Equal("Phiên đăng nhập không hợp lệ, bạn hãy đăng nhập lại", Box.Text);
    }

    [Fact]
    public void ChatIsSentUnlessEmptyAndLockedBelowAHundredChips()
    {
        var account = NewPlayer("sender");
        var line = Obj("Line").AddComponent<UIInput>();
        line.value = "chào cả nhà";
        Assert.Equal(new[] { "SENT" }, Events(new WSSendChat { inputText = line.gameObject, successEvent = Ev("SENT") }));
        var sent = Server.State.Chats.Last();
        // A successful send clears the input and stores the message under the account's display
        // name.
        Assert.Equal(("", account.DisplayName, "chào cả nhà"), (line.value, sent.DisplayName, sent.Text));
        int chats = Server.State.Chats.Count;
        // Sending again with the input now empty sends nothing and adds no chat line.
        Assert.Empty(Events(new WSSendChat { inputText = line.gameObject, successEvent = Ev("SENT") }));
        Assert.Equal(chats, Server.State.Chats.Count);

        // Below 100 chips, chat init shows a notice and disables both the input and the send
        // button.
        State.userInfo.chips = 99;
        var input = Obj("Chat Input");
        input.AddComponent<UIInput>();
        var notice = Widget<UILabel>("Chat Text", input);
        var send = Obj("Send").AddComponent<UIButton>();
        RunAction(new IngameChatInit { chatInput = input, sendButton = send.gameObject });
        Assert.Equal(("Bạn không có đủ sao", false, false), (notice.text, input.GetComponent<UIInput>().enabled, send.isEnabled));
    }
}
