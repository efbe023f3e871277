using GameServer;
using HutongGames.PlayMaker;
using NativeToolbox;
using UnityEngine;
using Xunit;

namespace Game.Tests;

/// <summary>
/// Builds on Host for the widget, FSM, player and login helpers. Every test reads the same server
/// state, so tests use fresh account names and codes rather than the seeded accounts.
/// </summary>
public class AccountTests : Host
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every test. Clearing the
    /// event list makes Analytic return only events raised by the current test.
    /// </summary>
    public AccountTests()
    {
        State.serviceId = "10001";
        State.serviceKey = "service-key";
        DeltaDNAManager.events.Clear();
    }

    /// <summary>
    /// Returns "u" plus the first 10 hex digits of a new GUID, so each call gives an 11-character
    /// name. State.Create stores an account with Accounts[name] = a, so a repeated name would
    /// silently replace an existing account; fresh names avoid that.
    /// </summary>
    static string Unique() => "u" + Guid.NewGuid().ToString("N")[..10];

    /// <summary>
    /// Builds an input widget preset to a value. Actions under test take the returned GameObject
    /// and find the UIInput on it.
    /// </summary>
    static GameObject In(string value = "")
    {
        var input = Widget<UIInput>("Input");
        input.value = value;
        return input.gameObject;
    }

    /// <summary>
    /// PlayMaker's shared event data. Some actions read the card kind or amount from StringData or
    /// IntData instead of a field, so tests set it before running them and read it back afterwards.
    /// </summary>
    static FsmEventData Data => HutongGames.PlayMaker.Fsm.EventData;
    static void Enter(GameObject input, string value) => input.GetComponent<UIInput>().value = value;
    static string Value(GameObject input) => input.GetComponent<UIInput>().value;
    static GameObject Err() => Widget<UILabel>("Error").gameObject;
    static string Text(GameObject label) => label.GetComponent<UILabel>().text;
    static UILabel Label(string name = "Label") => Widget<UILabel>(name);
    /// <summary>
    /// Enumerable.Last throws on an empty list, so this may only be read after the test has
    /// triggered at least one analytics event.
    /// </summary>
    static DeltaDNAManager.AnalyticsEvent Analytic => DeltaDNAManager.events.Last();

    /// <summary>
    /// Adds a child named "Label" under the button. The award screens write their rate text there,
    /// and the tests read it back with transform.Find("Label").
    /// </summary>
    static GameObject Button(string name)
    {
        var button = Widget<UIButton>(name);
        Widget<UILabel>("Label", button.gameObject);
        return button.gameObject;
    }

    /// <summary>A message box as the scene has it, shown on the given event; returns its text label.</summary>
    static UILabel Box(string showEvent = "SDK-MESSAGEBOX / Show")
    {
        var box = Obj("Box Root");
        var inner = Obj("Box", box);
        var text = Widget<UILabel>("Text", inner);
        var fsm = Fsm(owner: box).Fsm;
        fsm.AddState("Idle");
        fsm.AddState("Show", new MessageboxShowMessage { titleText = new FsmGameObject(), messageText = text.gameObject, acceptButton = Obj("Accept", inner), acceptDeclineButton = Obj("AcceptDecline", inner) });
        fsm.AddGlobalTransition(showEvent, "Show");
        Player.Run(1);
        return text;
    }

    /// <summary>
    /// Stores the config URL under the "vqsResources" key before the action runs. DONE and ERROR
    /// are the events that RemoteConfigIsLoadedAndShown looks for in ReceivedEvents.
    /// </summary>
    static SDKLoadConfig LoadConfig(string url = "http://www.gameservice.example:8998/Content/config.txt")
    {
        PlayerPrefs.SetString("vqsResources", url);
        return new SDKLoadConfig { errorString = new FsmString(), progress = new FsmFloat(), isDone = Ev("DONE"), isError = Ev("ERROR") };
    }

    [Fact]
    public void RemoteConfigIsLoadedAndShown()
    {
        var fsm = RunAction(LoadConfig());
        Assert.Contains("DONE", fsm.ReceivedEvents);
        // Checks only that enough lines arrived for the indexes read below, 90 here and 91 in the
        // SDKConfig step.
        Assert.True(State.eachLine.Count >= 133);
        Assert.Equal("Ngân hàng Vietcombank", State.eachLine[90]);

        var label = Label();
        // indexStart 91 makes the single item label take its text from the config line at that
        // index.
        RunAction(new SDKConfig { indexStart = 91, itemConfigs = new[] { label } });
        Assert.StartsWith("Chủ tài khoản: CONG TY MAU\nSố tài khoản: 0000000001", label.text);

        // Clearing the lines first lets the failed load below prove that it stores nothing:
        // eachLine must still be null afterwards.
        State.eachLine = null;
        var missing = LoadConfig("http://www.gameservice.example:8998/Content/missing.txt");
        fsm = RunAction(missing);
        Assert.Contains("ERROR", fsm.ReceivedEvents);
        Assert.StartsWith("404", missing.errorString.Value);
        Assert.Null(State.eachLine);
    }

    [Fact]
    public void LoginV1ThenLogout()
    {
        // NewAccount's default balance is 1_000_000, which the WSLoginHK assert below relies on.
        var user = NewAccount();
        PlayerPrefs.SetString("username", user.Name);
        // The init screen fills the password input from the in-memory State.password and the name
        // input from the saved "username".
        State.password = "123456";
        GameObject name = In(), pass = In(), err = Err();
        RunAction(new SDKLoginInitScreen { accountNameInput = name, passwordInput = pass, errorLabel = err });
        Assert.Equal(new[] { user.Name, "123456", "Tên tài khoản" }, new[] { Value(name), Value(pass), name.GetComponent<UIInput>().defaultText });
        Assert.False(err.activeSelf);

        var fsm = RunAction(new SDKWSLogin { accountNameInput = name, passwordInput = pass, errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.StartsWith("https://", WWW.requested.Last());
        string token = State.userInfo.token;
        // The client's token must be a key in the server's Sessions, which State.NewSession adds
        // under a 32-hex-digit GUID, and that session must name this user.
        Assert.Equal(user.Name, Server.State.Sessions[token].Name);
        Assert.Equal((user.UserId, user.Name), (State.userInfo.accountId, PlayerPrefs.GetString("username")));
        Assert.Equal(("startAnalytic", (object)user.UserId.ToString()), (Analytic.name, Analytic.values["userId"]));

        // Setting coins straight on the server account gives the HK login a value it can only get
        // by reading the account back.
        user.Coins = 7;
        fsm = RunAction(new WSLoginHK { successEvent = Ev("OK") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.Equal((true, user.DisplayName, 1_000_000L, 7L), (State.isLoggedIn, State.userInfo.displayName, State.userInfo.chips, State.userInfo.coins));

        // After logout the server session is gone and both the stored and the in-memory password
        // are cleared.
        SDKWSBase.Logout(State.serviceId, token);
        Assert.Equal(("", ""), (State.password, PlayerPrefs.GetString("password")));
        Assert.False(Server.State.Sessions.ContainsKey(token));
    }

    [Fact]
    public void LoginV2VerifiesByOtpAndUpdatesTheProfile()
    {
        var user = NewAccount();
        // With OtpLogin set, the v2 login stops at VERIFY. The password is kept, and no token is
        // issued until the OTP step.
        user.OtpLogin = true;
        GameObject name = In(user.Name), pass = In("123456"), err = Err();
        SDKWSLogin2 Login2() => new SDKWSLogin2 { accountNameInput = name, passwordInput = pass, errorLabel = err, successEvent = Ev("OK"), successVerifyEvent = Ev("VERIFY"), failEvent = Ev("FAIL") };
        var fsm = RunAction(Login2());
        Assert.Contains("VERIFY", fsm.ReceivedEvents);
        Assert.Equal(("123456", (string)null), (State.password, State.userInfo.token));

        // Enters the code pending in the account's Otp. State.UseOtp matches it after a trim, then
        // clears it, so each code works only once.
        fsm = RunAction(new SDKWSLoginVerify { otpInput = In(user.Otp), errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.Equal(user.Name, Server.State.Sessions[State.userInfo.token].Name);
        Assert.Equal((user.Email, "startAnalytic"), (State.userInfo.email, Analytic.name));

        fsm = RunAction(new SDKWSLoginUpdateUserInfo { displayNameInput = In("Tên Mới"), phoneInput = In("0911111111"), errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.Equal(("Tên Mới", "0911111111"), (user.DisplayName, user.Phone));

        // With OTP login off, the same v2 action goes straight to OK and reads back the display
        // name changed above.
        user.OtpLogin = false;
        fsm = RunAction(Login2());
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.Equal("Tên Mới", State.userInfo.displayName);
        Assert.False(PlayerPrefs.HasKey("password")); // the password stays in memory only
    }

    [Fact]
    public void RegisterV1AndV2WithActivation()
    {
        // Each input starts with a value so the assert below can show that the init screen empties
        // all five.
        var inputs = new[] { In("a"), In("b"), In("c"), In("d"), In("e") };
        var err = Err();
        RunAction(new SDKRegisterInitScreen { accountNameInput = inputs[0], emailInput = inputs[1], phoneInput = inputs[2], passwordInput = inputs[3], retypedPasswordInput = inputs[4], errorLabel = err });
        Assert.All(inputs, i => Assert.Empty(Value(i)));
        Assert.False(err.activeSelf);

        string n1 = Unique(), n2 = Unique();
        var fsm = RunAction(new SDKWSRegister { accountNameInput = In(n1), emailInput = In("a@example.com"), phoneInput = In("0901"), passwordInput = In("pw1"), retypedPasswordInput = In("pw1"), errorLabel = err, successEvent = Ev("OK") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        // State.Find trims the name and compares without case, so this finds the account the v1
        // register created.
        Assert.Equal("pw1", Server.State.Find(n1).Password);
        Assert.Equal(("playerRegister", (object)n1), (Analytic.name, Analytic.values["accountName"]));

        RunAction(new SDKWSResendEmailVerify());
        // The resend uses the email kept from the registration just before, URL-encoded so "@"
        // becomes %40.
        Assert.Contains("/ResendEmail/a%40example.com?", WWW.requested.Last());

        fsm = RunAction(new SDKWSRegister2 { accountNameInput = In(n2), displayNameInput = In("Hai"), emailInput = In("b@example.com"), phoneInput = In("0902"), passwordInput = In("pw2"), retypedPasswordInput = In("pw2"), errorLabel = err, successEvent = Ev("OK") });
        var account = Server.State.Find(n2);
        // The v2 register creates the account inactive and saves the name and phone for the verify
        // screen; the OTP step below activates it.
        Assert.False(account.Activated);
        Assert.Equal((n2, "0902"), (PlayerPrefs.GetString("AccountVerify"), PlayerPrefs.GetString("PhoneVerify")));

        fsm = RunAction(new SDKWSRegisterVerify2 { otpInput = In(account.Otp), errorLabel = err, successEvent = Ev("OK") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.True(account.Activated);

        // Logging in after registration must add a server session for the new name.
        RunAction(new SDKWSLoginAfterReg { accountNameInput = In(n2), passwordInput = In("pw2") });
        Assert.Contains(Server.State.Sessions.Values, s => s.Name == n2);
    }

    [Fact]
    public void ForgottenPasswordIsResetByOtpAndChanged()
    {
        var user = NewAccount();
        var err = Err();
        var fsm = RunAction(new SDKWSForgotPassword { accountNameInput = In(user.Name), errorLabel = err, successEvent = Ev("OK") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        UILabel name = Label(), phone = Label();
        // maxFrames: 1 runs the init for one frame; the labels then hold the name and phone
        // wrapped in the colour markup.
        RunAction(new SDKForgotPassVerifyInit { labelName = name, labelPhone = phone }, maxFrames: 1);
        Assert.EndsWith("[c][000000]" + user.Name, name.text);
        Assert.Contains("[c][000000]" + user.Phone + "[-][/c]", phone.text);

        // The reset takes the OTP pending on the account together with the new password typed
        // twice.
        fsm = RunAction(new SDKWSForgotPassVerify { otpInput = In(user.Otp), passwordInput = In("moi1"), retypedPasswordInput = In("moi1"), errorLabel = err, successEvent = Ev("OK") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.Equal("moi1", user.Password);

        // Changing the password needs a logged-in session and the current password, which the
        // reset above set to "moi1".
        LogIn(user.Name);
        var box = Box();
        fsm = RunAction(new SDKWSChangePassword { oldPasswordInput = In("moi1"), newPasswordInput = In("moi2"), reNewPasswordInput = In("moi2"), errorLabel = err, successEvent = Ev("OK") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.Equal(("moi2", "Thay đổi mật khẩu thành công"), (user.Password, box.text));
    }

    [Fact]
    public void AccountScreenAndBalances()
    {
        // Acc1Chips is 1_500_000 and Acc2Chips is 2_500, so Chips reads 1_502_500; the asserts
        // below expect both the total and each part.
        var user = NewAccount(1_500_000);
        user.Acc2Chips = 2_500;
        LogIn(user.Name);
        State.userInfo.email = user.Email;
        UILabel account = Label(), display = Label(), email = Label(), phone = Label();
        RunAction(new SDKAccountInitScreen { lbAccount = account, lbDisplayName = display, lbEmail = email, lbPhone = phone });
        // The display-name label shows the account name, and a phone that the client has no value
        // for shows as "(chưa có)".
        Assert.Equal(new[] { user.Name, user.Name, user.Email, "(chưa có)" }, new[] { account.text, display.text, email.text, phone.text });

        var fsm = RunAction(new SDKWSGetUserInfo { successTarget = new FsmEventTarget(), successEvent = Ev("OK") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.Equal((1_502_500L, 1_500_000L, 2_500L), (State.userInfo.chips, State.userInfo.acc1Chips, State.userInfo.acc2Chips));

        var one = Label().gameObject.AddComponent<UILabelIncrement>();
        var main = Label().gameObject.AddComponent<UILabelIncrement>();
        var sub = Label().gameObject.AddComponent<UILabelIncrement>();
        RunAction(new SDKAwardShowUserBalance { balanceLabel = one.gameObject });
        RunAction(new SDKAwardShowUserBalanceSub { mainBalanceLabel = main.gameObject, subBalanceLabel = sub.gameObject });
        // Runs 100 frames so the counting labels reach their final values. The single-balance
        // label and the main label both show only the main account, 1_500_000, while the sub label
        // shows 2_500.
        Player.Run(100);
        Assert.Equal(new[] { "1.500.000", "1.500.000", "2.500" }, new[] { one, main, sub }.Select(l => Text(l.gameObject)));
    }

    [Fact]
    public void CardChargingCreditsTheCard()
    {
        var user = NewAccount();
        LogIn(user.Name);
        PlayerPrefs.SetString("cardCRates", "10.000 = 10.000,,50.000 = 50.000,100.000 = 100.000"); // one rate more than the labels
        GameObject charging = Obj("Charging"), rates = Obj("Rates");
        var rateLabels = new FsmGameObject[] { Label().gameObject, Label().gameObject, Label().gameObject };
        RunAction(new SDKChargingCardInit { chargingScreen = charging, rateScreen = rates, rateLabels = rateLabels }, maxFrames: 1);
        // The init hides both screens. The empty second rate entry leaves label 1 hidden, so label
        // 2 gets the third rate.
        Assert.False(charging.activeSelf || rates.activeSelf || rateLabels[1].Value.activeSelf);
        Assert.Equal("50.000 = 50.000", Text(rateLabels[2].Value));

        GameObject serial = In("x"), pin = In("y"), err = Err();
        var card = new FsmString();
        Data.StringData = "viettel";
        // The card kind comes from the event data; init copies it into selectedCard and clears the
        // pin input.
        RunAction(new SDKChargingInitCardInput { serialInput = serial, pinInput = pin, errorLabel = err, selectedCard = card });
        Assert.Equal(("viettel", "", "Mật mã thẻ"), (card.Value, Value(pin), pin.GetComponent<UIInput>().defaultText));

        // Fresh random serial and pin give a card key that no earlier run has put on the server.
        string serialNo = System.Random.Shared.NextInt64(1_000_000_000_000).ToString(), pinNo = System.Random.Shared.NextInt64(1_000_000_000_000).ToString();
        Enter(serial, serialNo);
        Enter(pin, pinNo);
        var green = new Color(0, 1, 0);
        SDKWSChargeCard Charge() => new SDKWSChargeCard { selectedCard = card, serialInput = serial, pinInput = pin, errorLabel = err, errorColor = new Color(1, 0, 0), successColor = green, successEvent = Ev("OK"), failEvent = Ev("FAIL") };
        var fsm = RunAction(Charge());
        Assert.Equal((true, "Thẻ không hợp lệ", 1_000_000L), (fsm.ReceivedEvents.Contains("FAIL"), Text(err), user.Chips)); // no card is paid unless a test put it on the server

        // The key order is kind, then pin, then serial; swapping pin and serial would leave the
        // charge below unpaid. The 100_000 value lifts 1_000_000 to the 1_100_000 asserted next.
        Server.State.Cards[$"viettel/{pinNo}/{serialNo}"] = 100_000;
        fsm = RunAction(Charge());
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.Equal(("Bạn đã nạp thẻ thành công!", green), (Text(err), err.GetComponent<UILabel>().color));
        Assert.Equal(1_100_000, user.Chips);
        // The event records the carrier type, the card value received and the new total.
        Assert.Equal(new object[] { "playerCharge", DeltaDNAManager.ChargeType.VT, 100_000, 1_100_000L },
            new[] { Analytic.name, Analytic.values["type"], Analytic.values["chipsReceived"], Analytic.values["chips"] });
    }

    [Fact]
    public void SmsChargingBankInfoAndLogos()
    {
        var user = NewAccount();
        LogIn(user.Name);
        string me = user.Name.ToLower();
        // Two rates; the init spreads them over the labels, as the three expected texts below
        // show.
        PlayerPrefs.SetString("smsCRates", "1.000,500");
        PlayerPrefs.SetString("smsCSyntax", "{\"vinaphone\":\"VQS VN {0} {1}\",\"mobifone\":\"VQS MB {0} {1}\",\"viettel\":\"VQS VT {0} {1}\"}");
        var syntax = Obj("Syntax");
        var labels = Enumerable.Range(0, 8).Select(_ => (FsmGameObject)Label().gameObject).ToArray();
        RunAction(new SDKChargingSMSInit { syntaxScreen = syntax, chargingLabels = labels }, maxFrames: 1);
        Assert.False(syntax.activeSelf);
        Assert.Equal(new[] { "100.000 = 1.000", "50.000 = 500", "30.000 = 1.000" }, labels.Take(3).Select(l => Text(l.Value)));

        UILabel vina = Label(), mobi = Label(), viettel = Label();
        // The expected syntax texts pass 50000 as 50 for the first two carriers but in full for
        // the third, each followed by the lower-cased account name.
        RunAction(new SDKChargingSMSSyntax { ChargeValue = 50000, syntaxScreen = syntax, lbVinaphone = vina, lbMobifone = mobi, lbViettel = viettel }, maxFrames: 1);
        Assert.True(syntax.activeSelf);
        Assert.Equal(new[] { "VQS VN 50 " + me, "VQS MB 50 " + me, "VQS VT 50000 " + me }, new[] { vina.text, mobi.text, viettel.text });
        // The show action sends an SMS; the test reads the number and text of the last message
        // MessagingKit saw.
        RunAction(new SDKChargingShowSMS { valueCharge = 20000, simOperator = "mobifone" }, maxFrames: 1);
        Assert.Equal(("9029", "VQS MB 20 " + me), (MessagingKit.LastNumber, MessagingKit.LastText));

        // Loads the config again, because the bank info below is read from its lines.
        RunAction(LoadConfig());
        var logo = Widget<UISprite>("Logo");
        UILabel bank = Label(), info = Label();
        Data.StringData = "scb";
        RunAction(new SDKChargingBankInfoInit { spriteLogo = logo, lbBank = bank, lbInfo = info });
        Assert.Equal(("scb", "Ngân hàng SCB"), (logo.spriteName, bank.text));
        Assert.Contains("\nSố tài khoản: 0000000009\n", info.text);

        var texture = Widget<UITexture>("Logo");
        var download = texture.gameObject.AddComponent<DownloadTextureSDK>();
        // The download component is disabled so it fetches nothing until the player runs a frame.
        download.enabled = false;
        RunAction(new SLKDownloadImage { dTexture = download, Type = CardType.Agribank }, maxFrames: 1);
        Assert.EndsWith("/Content/images/agribank.png", download.url);
        Player.Run(1);
        // The texture must hold the server's blank PNG, compared as encoded bytes.
        Assert.Equal(Server.BlankPng, ((Texture2D)texture.mainTexture).EncodeToPNG());
    }

    [Fact]
    public void CardAwardsAreRequestedAndShown()
    {
        var user = NewAccount();
        LogIn(user.Name);
        var box = Box();
        // RatesText joins each entry as "money=stars" with commas, for example "20000=24000". The
        // screen formats them as "20.000 VNĐ = 24.000".
        PlayerPrefs.SetString("awardCRates", GameServer.State.RatesText(Server.State.AwardCardRates));
        var money = new[] { Button("M0"), Button("M1"), Button("M2") };
        // IntData is set to 5 so the assert can show that the init screen resets the selection to
        // 0.
        Data.IntData = 5;
        RunAction(new SDKAwardInitCardScreen { moneyButtons = money.Select(b => (FsmGameObject)b).ToArray() });
        Assert.Equal(("20.000 VNĐ = 24.000", 0), (Text(money[1].transform.Find("Label").gameObject), Data.IntData));

        var others = new FsmGameObject[] { money[0], money[2] };
        // Choosing a button copies its pressed colour into its default colour; the reset below
        // turns it back to white.
        RunAction(new SDKAwardChooseItem { selected = money[1], unselected = others });
        var chosen = money[1].GetComponent<UIButton>();
        Assert.Equal(chosen.pressed, chosen.defaultColor);
        RunAction(new SDKAwardResetCardScreen { cardButtons = new FsmGameObject[] { Button("C0"), Button("C1") }, moneyButtons = money.Select(b => (FsmGameObject)b).ToArray() });
        Assert.Equal(Color.white, chosen.defaultColor);

        var err = Err();
        Data.StringData = "viettel";
        Data.IntData = 20000;
        // The confirm step reads the card kind and amount from the event data set just above.
        var fsm = RunAction(new SDKAwardConfirmRequestCard { errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") }, maxFrames: 1);
        Assert.Contains("OK", fsm.ReceivedEvents);
        fsm = RunAction(new SDKWSAwardRequestCard { errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        var request = Server.State.CardRequests.Last();
        Assert.Equal((user.Name, "viettel", 20000L, 24000L), (request.Name, request.Provider, request.Money, request.Deposit));
        // The 20000 award costs 24_000 stars at the card rate, so 1_000_000 − 24_000 = 976_000.
        Assert.Equal(976_000, user.Chips);
        Assert.StartsWith($"Yêu cầu #{request.RequestId} đổi thưởng thẻ cào:\r\nLoại thẻ: viettel, mệnh giá: 20.000 VNĐ\r\nSao đổi thưởng: 24.000 SAO", box.text);
        Assert.Equal(new object[] { "playerSell", DeltaDNAManager.ChargeType.VT, 976_000L }, new[] { Analytic.name, Analytic.values["type"], Analytic.values["chips"] });

        // Issues the code directly on the server, so the OTP variant has a code to use; a second
        // 24_000 brings the balance to 952_000.
        Server.State.IssueOtp(user);
        fsm = RunAction(new SDKWSAwardRequestCard2 { otpInput = In(user.Otp), errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.Equal(952_000, user.Chips);
    }

    [Fact]
    public void BankAwardIsRequested()
    {
        var user = NewAccount(5_000_000);
        LogIn(user.Name);
        var box = Box();
        PlayerPrefs.SetString("awardBRates", GameServer.State.RatesText(Server.State.AwardBankRates));
        var levels = new[] { Button("L0"), Button("L1") };
        var levelFields = levels.Select(b => (FsmGameObject)b).ToArray();
        RunAction(new SDKAwardInitBankScreen { levelButtons = levelFields });
        Assert.Equal("1.000.000 VNĐ = 1.200.000", Text(levels[1].transform.Find("Label").gameObject));

        var chosen = levels[1].GetComponent<UIButton>();
        // Marks the level as chosen, so the reset below has a colour to put back to white.
        chosen.defaultColor = chosen.pressed;
        var inputs = Enumerable.Range(0, 6).Select(i => In("old")).ToArray();
        var err = Err();
        // Built before the reset so it holds the same six inputs; those inputs are filled only
        // after the reset has emptied them.
        SDKWSAwardRequestBank request = new() { phoneNumberInput = inputs[0], bankNameInput = inputs[1], accountNumberInput = inputs[2], accountNameInput = inputs[3], bankBranchInput = inputs[4], bankProvinceInput = inputs[5], errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") };
        RunAction(new SDKAwardResetBankScreen { levelButtons = levelFields, phoneNumberInput = inputs[0], bankNameInput = inputs[1], accountNumberInput = inputs[2], accountNameInput = inputs[3], bankBranchInput = inputs[4], bankProvinceInput = inputs[5], errorLabel = err });
        Assert.All(inputs, i => Assert.Empty(Value(i)));
        Assert.Equal(Color.white, chosen.defaultColor);

        string[] form = { "0909000111", "Vietcombank", "0123456789", "NGUYEN VAN A", "Hoàn Kiếm", "Hà Nội" };
        for (int i = 0; i < 6; i++) Enter(inputs[i], form[i]);
        // The bank level comes from IntData. Its rate is 1_200_000 stars, so 5_000_000 − 1_200_000
        // = 3_800_000.
        Data.IntData = 1_000_000;
        var fsm = RunAction(request);
        Assert.Contains("OK", fsm.ReceivedEvents);
        var sent = Server.State.BankRequests.Last();
        // The server stores the six form fields joined with " | " as the request details.
        Assert.Equal((user.Name, string.Join(" | ", form)), (sent.Name, sent.Details));
        Assert.Equal(3_800_000, user.Chips);
        Assert.StartsWith($"Yêu cầu #{sent.RequestId} đổi thưởng qua ngân hàng:\r\nMức đổi thưởng: 1.000.000 VNĐ\r\nSao đổi thưởng: 1.200.000 SAO", box.text);
        Assert.Equal(new object[] { "playerSell", DeltaDNAManager.ChargeType.BANK }, new[] { Analytic.name, Analytic.values["type"] });
    }

    [Fact]
    public void StarsAreSentToAnotherPlayer()
    {
        var user = NewAccount();
        // The receiver starts at 0, so its balance afterwards equals exactly what arrived.
        var to = NewAccount(0);
        LogIn(user.Name);
        var box = Box();
        var caller = Fsm("Caller");
        GameObject account = In(to.Name), number = In("10000"), password = In("123456"), note = In("quà"), err = Err(), err2 = Err();
        UILabel accountLabel = Label(), numberLabel = Label(), noteLabel = Label(), realStar = Label(), fee = Label();
        var fsm = RunAction(new SDKWSAwardRequestSendStar { accountInput = account, numberInput = number, passwordInput = password, descriptionInput = note, accountLabel = accountLabel, numberLabel = numberLabel, descriptionLabel = noteLabel, realStar = realStar, fee = fee, errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        // Sending 10_000 takes a 100 fee (1%), so the receiver is shown 9.900; the net amount is
        // also saved under "@SendStarAmount".
        Assert.Equal(new[] { to.Name, "9.900", "quà", "10.000", "100" }, new[] { accountLabel.text, numberLabel.text, noteLabel.text, realStar.text, fee.text });
        Assert.Equal(9_900, PlayerPrefs.GetInt("@SendStarAmount"));

        fsm = RunAction(new SDKWSConfirmSendStar { accountInput = account, numberInput = number, passwordInput = password, descriptionInput = note, errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL"), callbackFsm = caller.gameObject });
        Assert.Contains("OK", fsm.ReceivedEvents);
        // The sender pays the full 10_000 (990_000) and the receiver gets 9_900.
        Assert.Equal((990_000L, 9_900L, "Chuyển sao thành công."), (user.Chips, to.Chips, box.text));
        Assert.Equal(("playerTrade", (object)to.UserId.ToString()), (Analytic.name, Analytic.values["toUserId"]));

        // Resets both error labels and all five summary labels; the asserts leave the password
        // input out of the check.
        RunAction(new SDKAwardResetSendStar { accountInput = account, numberInput = number, passwordInput = password, descriptionInput = note, errorLabel = err, errorLabel2 = err2, accountLabel = accountLabel, numberLabel = numberLabel, descriptionLabel = noteLabel, realStar = realStar, fee = fee });
        Assert.All(new[] { account, number, note }, i => Assert.Empty(Value(i)));
        Assert.All(new[] { accountLabel, numberLabel, noteLabel, realStar, fee }, l => Assert.Empty(l.text));

        Enter(account, to.Name);
        Enter(number, "20000");
        Enter(note, "lần hai");
        // The OTP variant has no password input. 20_000 less its 1% fee shows as 19.800.
        fsm = RunAction(new SDKWSAwardRequestSendStar2 { accountInput = account, numberInput = number, descriptionInput = note, accountLabel = accountLabel, numberLabel = numberLabel, descriptionLabel = noteLabel, realStar = realStar, fee = fee, errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Equal("19.800", numberLabel.text);
        fsm = RunAction(new SDKWSConfirmSendStar2 { otpInput = In(user.Otp), accountInput = account, numberInput = number, descriptionInput = note, errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL"), callbackFsm = caller.gameObject });
        Assert.Contains("OK", fsm.ReceivedEvents);
        // Sender 990_000 − 20_000 = 970_000; receiver 9_900 + 19_800 = 29_700.
        Assert.Equal((970_000L, 29_700L), (user.Chips, to.Chips));
    }

    /// <summary>
    /// Adds a fresh upper-cased code to the server's GiftCodes. That dictionary ignores case, and
    /// an unset UsedBy means the code is still unused.
    /// </summary>
    static string NewGiftCode(long amount)
    {
        string code = Unique().ToUpper();
        Server.State.GiftCodes[code] = new GiftCode { Code = code, Amount = amount };
        return code;
    }

    [Fact]
    public void GiftCodesCreditStars()
    {
        var user = NewAccount();
        LogIn(user.Name);
        // The spaces around the code check that padding doesn't stop the match. This action is
        // expected to credit the main account.
        var fsm = RunAction(new SDKWSGift { codeInput = In(" " + NewGiftCode(100_000) + " "), errorLabel = Err(), successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.Equal(1_100_000, user.Acc1Chips);
        Assert.Equal(new object[] { "giftcodeReceived", 100_000, 1_100_000L }, new[] { Analytic.name, Analytic.values["amount"], Analytic.values["chips"] });

        var code = Widget<UIInput>("Code");
        code.value = NewGiftCode(20_000);
        UILabel info = Label(), error = Label();
        // SDKWSGiftCode is expected to credit the bonus account instead: Acc2Chips becomes 20_000
        // while Acc1Chips keeps the earlier amount.
        fsm = RunAction(new SDKWSGiftCode { Info = info, GiftCodeInput = code, ErrorLabel = error, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.StartsWith("Bạn đã nhận được 20.000 sao\n", info.text);
        Assert.Equal(20_000, user.Acc2Chips);
    }

    [Fact]
    public void InAppPurchaseIsCreditedOnlyWhenPaid()
    {
        var user = NewAccount();
        LogIn(user.Name);
        var shop = Fsm("Shop").Fsm;
        var iap = Obj("IAP").AddComponent<IAPManager>();
        // One frame lets the IAP manager register its products with the store singleton.
        Player.Run(1);
        Assert.Contains(IAPManager.Pack4, ISN_Singleton<IOSInAppPurchaseManager>.Instance.ProductIds);

        // Buying before any purchase completes sends the failed event and shows a failure popup.
        iap.BuyPack2();
        Assert.Equal(new[] { "IAP / Purchased Fail" }, shop.ReceivedEvents);
        Assert.Equal("Transaction Failed", IOSNativePopUpManager.LastTitle);

        IOSInAppPurchaseManager.TestCompletePurchase(IAPManager.Pack2);
        Assert.Equal("IAP / Purchased", shop.ReceivedEvents.Last());
        // After a completed purchase, StringData holds the pack name, "*", then the transaction
        // id.
        string bought = Data.StringData;
        Assert.StartsWith(IAPManager.Pack2 + "*", bought);
        // A transaction id that isn't in PaidPurchases must be refused, and neither the server nor
        // the client balance may change.
        var fsm = RunAction(new SDKWSPurchase { packNameAndTransId = IAPManager.Pack2 + "*forged-1", successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Contains("FAIL", fsm.ReceivedEvents);
        Assert.Equal((1_000_000L, 1_000_000L), (user.Chips, State.userInfo.chips));

        Server.State.PaidPurchases.Add(bought.Split('*')[1]); // the store's record of the completed purchase
        fsm = RunAction(new SDKWSPurchase { packNameAndTransId = bought, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        // The paid pack adds 50_000 to the main account; the client's totals match the server's.
        Assert.Equal((1_050_000L, 1_050_000L, 50_000L), (user.Chips, State.userInfo.chips, State.userInfo.acc1Chips));

        var items = new[] { Obj("Pack1"), Obj("Pack2") };
        RunAction(new HideIAPAndroid { itemToHide = items.Select(o => (FsmGameObject)o).ToArray() });
        Assert.All(items, o => Assert.False(o.activeSelf));
    }

    [Fact]
    public void StarsAreExchangedForCoins()
    {
        var user = NewAccount(1_234_567);
        user.Coins = 3;
        LogIn(user.Name);
        State.roomId = 4;
        // The exchange screen listens for a different show event than the SDK screens, so the box
        // is built for that event.
        var box = Box("MESSAGEBOX / Show");
        var screen = Obj("Exchange");
        GameObject text = Widget<UILabel>("Message", screen).gameObject, button = Widget<UIImageButton>("Button", screen).gameObject;
        RunAction(new ExchangechipsInitScreen { messageText = text, exchangeButton = button });
        // The init hides both the message and the button until the info has been fetched.
        Assert.False(text.activeSelf || button.activeSelf);

        var fsm = RunAction(new ExchangechipsGetInfo { exchangeScreen = screen, successTarget = new FsmEventTarget(), successEvent = Ev("OK") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        Assert.Equal((1_234_567L, 3L), (State.userInfo.chips, State.userInfo.coins));

        RunAction(new ExchangechipsUpdateScreen { messageText = text, exchangeButton = button }, screen);
        Assert.True(text.activeSelf && button.activeSelf);
        // Stars exchange in whole thousands at 1_000 per Vcoin: 1_234_567 stars offer 1_234_000
        // for 1_234 Vcoin.
        Assert.Contains("Bạn có thể đổi [A70C00]1234000 Sao[-] sang [A70C00]1234 Vcoin[-]", Text(text));

        RunAction(new WSExchangeChips { exchangeScreen = screen });
        Assert.False(screen.activeSelf);
        // 1_234_567 − 1_234_000 leaves 567 stars, and 3 + 1_234 = 1_237 coins; the exchange also
        // hides the screen.
        Assert.Equal((567L, 1237L), (user.Chips, user.Coins));
        Assert.Equal("Bạn đã đổi [A70C00]1234000 Sao[-] sang [A70C00]1234 Vcoin[-] thành công!", box.text);

        // Showing the screen again with 567 stars, fewer than the 1_000 needed for one Vcoin, must
        // give the "not enough" message and hide the button.
        screen.SetActive(true);
        RunAction(new ExchangechipsUpdateScreen { messageText = text, exchangeButton = button }, screen);
        Assert.Contains("Bạn không có đủ số Sao để đổi sang Vcoin.", Text(text));
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void TradeHistoryListsTheServersEntries()
    {
        var user = NewAccount();
        LogIn(user.Name);
        // State.Change records each entry with its new balance: 1_000_000 − 2_500 = 997_500, then
        // + 10_000 = 1_007_500.
        Server.State.Change(user, -2_500, "Chuyển Sao");
        var gift = Server.State.Change(user, 10_000, "Quà tặng");
        var list = Obj("List").AddComponent<InfiniteListPopulator>();
        var fsm = RunAction(new SDKWSGetUserTranList { InfiniteList = list, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Contains("OK", fsm.ReceivedEvents);
        var rows = list.transform.Cast<Transform>().ToArray();
        // Two entries from the server give two rows; row 0 is the later gift, so the list runs
        // newest first.
        Assert.Equal(2, rows.Length);
        Assert.Equal(new[] { "#" + gift.TranId, "10.000", "1.007.500", "Quà tặng" },
            new[] { "Id", "StarArise", "Balance", "Description" }.Select(f => Text(rows[0].Find(f).gameObject)));

        // Picking a row's Id label puts its id, without the "#", into the event data for the
        // detail view.
        RunAction(new SDKAwardSetIdViewTradeDetail { lbId = rows[0].Find("Id").GetComponent<UILabel>() });
        Assert.Equal(gift.TranId.ToString(), Data.StringData);

        RunAction(new TradeHistoryInitScreen { InfiniteList = list });
        Assert.Equal(5000, list.transform.childCount);
    }

    [Fact]
    public void AgentListFillsARowPerAgent()
    {
        // The second agent has only a name, so its other fields must come out as empty labels.
        PlayerPrefs.SetString("agentList", "[{\"name\":\"Đại lý A\",\"username\":\"daily_a\",\"phone\":\"0901\",\"addr\":\"Hà Nội\",\"guaranty\":\"100.000.000\"},{\"name\":\"Đại lý B\"}]");
        string[] fields = { "Label - Daily", "Label - ID", "Label - Tel", "Label - Address", "Label - Star" };
        var prefab = Obj("Agent");
        foreach (var f in fields) Widget<UILabel>(f, prefab);
        var parent = Obj("Agents");
        var grid = parent.AddComponent<UIGrid>();
        var scroll = Widget<UIScrollView>("Scroll");
        // One row is cloned from the prefab per agent, under the parent; each prefab label is
        // found by its name.
        RunAction(new SellingInitScreen { DailyScrollView = scroll, DailyGrid = grid, DailyParent = parent.transform, DailyPrefab = prefab });
        var rows = parent.transform.Cast<Transform>().ToArray();
        Assert.Equal(2, rows.Length);
        Assert.Equal(new[] { "Đại lý A", "daily_a", "0901", "Hà Nội", "100.000.000" }, fields.Select(f => Text(rows[0].Find(f).gameObject)));
        Assert.Equal(("Đại lý B", ""), (Text(rows[1].Find(fields[0]).gameObject), Text(rows[1].Find(fields[1]).gameObject)));
        Assert.Equal((1, 2), (grid.repositions, scroll.updates));
    }

    [Fact]
    public void InputMistakesAreShownAndNothingIsSent()
    {
        var err = Err();
        // Counts requests so far; both mistakes below must fail before any request is made.
        int sent = WWW.requested.Count;
        var fsm = RunAction(new SDKWSLogin { accountNameInput = In("  "), passwordInput = In("123456"), errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Equal(("Bạn chưa nhập tên đăng nhập", true), (Text(err), err.activeSelf));
        Assert.Contains("FAIL", fsm.ReceivedEvents);

        // Hides the label again so the second mistake must show it once more.
        err.SetActive(false);
        fsm = RunAction(new SDKWSRegister2 { accountNameInput = In(Unique()), displayNameInput = In("A"), emailInput = In("a@example.com"), phoneInput = In("0901"), passwordInput = In("abc"), retypedPasswordInput = In("abd"), errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Equal(("Mật khẩu xác nhận không đúng", true), (Text(err), err.activeSelf));
        Assert.Contains("FAIL", fsm.ReceivedEvents);
        Assert.Equal(sent, WWW.requested.Count);
    }

    [Fact]
    public void ServerRefusalsAreShown()
    {
        var user = NewAccount(10_000);
        var err = Err();
        // A wrong password fails with the server's message, and no token is kept.
        var fsm = RunAction(new SDKWSLogin { accountNameInput = In(user.Name), passwordInput = In("sai"), errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Equal(("Mật khẩu không đúng", true), (Text(err), err.activeSelf));
        Assert.Equal((true, (string)null), (fsm.ReceivedEvents.Contains("FAIL"), State.userInfo.token));

        LogIn(user.Name);
        var box = Box();
        Data.StringData = "viettel";
        Data.IntData = 20000;
        // 10_000 stars can't cover the 24_000 deposit for 20000, so the box shows the refusal and
        // the balance is unchanged.
        fsm = RunAction(new SDKWSAwardRequestCard { errorLabel = err, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Equal(("Bạn không đủ Sao để đổi thưởng", 10_000L), (box.text, user.Chips));
        Assert.Contains("FAIL", fsm.ReceivedEvents);

        var code = Widget<UIInput>("Code");
        code.value = NewGiftCode(1_000);
        // Marking the code as used by another name makes the server refuse it, and no stars are
        // added.
        Server.State.GiftCodes[code.value].UsedBy = "demo";
        var error = Label();
        fsm = RunAction(new SDKWSGiftCode { Info = Label(), GiftCodeInput = code, ErrorLabel = error, successEvent = Ev("OK"), failEvent = Ev("FAIL") });
        Assert.Equal(("Mã quà tặng đã được sử dụng", true), (error.text, error.gameObject.activeSelf));
        Assert.Equal((true, 10_000L), (fsm.ReceivedEvents.Contains("FAIL"), user.Chips));
    }
}
