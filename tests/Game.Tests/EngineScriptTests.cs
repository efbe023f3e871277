/*
 * Drives the engine-side scripts through the player loop: intro fades and movies, bundle loading
 * and scene changes, screen fitting, tweened numbers, key and submit input, and the UI kit's
 * example components. Each test builds its own objects with `Obj`, `Widget` and `Fsm`, advances
 * frames with `Player.Run` or `Player.RunUntil`, and checks what the scripts left behind. Tests
 * that change the screen size, the main camera or the console restore them in finally blocks.
 */
using AppLauncher;
using AssetBundles;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests;

public class EngineScriptTests : Host
{
    // The server starts on the first use of Host.Server; the bundle and REST downloads need it up.
    public EngineScriptTests() => _ = Server;

    [Fact]
    public void IntroFadesTheLogoAndAsksOnceForTheLevel()
    {
        // After 45 frames the logo is partway through its fade-in. The level request is expected
        // exactly once even though frames keep running after the Load state is reached.
        var logo = Widget<SpriteRenderer>("Logo");
        Obj("Intro").AddComponent<IntroPlayMIRALIO>().logo = logo;
        var scene = Fsm("Scene").Fsm;
        scene.AddState("Intro");
        scene.AddState("Load");
        scene.AddGlobalTransition("INTRO / LoadLevel", "Load");
        Player.Run(45);
        Assert.InRange(logo.color.a, 0.2f, 0.6f);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.True(Player.RunUntil(() => scene.ActiveStateName == "Load", 120));
        Player.Run(30);
        Assert.Equal(1f, logo.color.a);
        Assert.Single(scene.ReceivedEvents, "INTRO / LoadLevel");

        // IntroPlay queues the intro movie on its first frame and then destroys itself within 30
        // frames.
        var intro = Obj("Movie").AddComponent<IntroPlay>();
        intro.gameLoading = Obj("Game Loading");
        Player.Run(1);
        Assert.Equal("VQS_Intro.mov", Handheld.movies.Last());
        Assert.True(Player.RunUntil(() => intro == null, 30));

        var fade = Obj("Game").AddComponent<IntroShowGame>();
        fade.logo = Widget<SpriteRenderer>("GameLogo");
        // Disabled so it does not start its own movie; its finished load is what ShowGame waits
        // on.
        var held = Obj("Held").AddComponent<IntroPlay>(); // an intro whose load is done
        held.enabled = false;
        held.status = new AsyncOperation { isDone = true };
        Player.Run(30);
        // The game logo stays hidden until ShowGame is called, then fades to half within 30 frames
        // and to full once the held intro is gone.
        Assert.Equal(0f, fade.logo.color.a);
        fade.ShowGame(held);
        Player.Run(30);
        Assert.InRange(fade.logo.color.a, 0.4f, 0.6f);
        Assert.True(Player.RunUntil(() => held == null, 60));
        Assert.Equal(1f, fade.logo.color.a);
    }

    [Fact]
    public void SceneControlLoadsTheBundleTexturesThenTheLevelBehindTheLoadingBar()
    {
        var prefab = (GameObject)Resources.Load("Loading Prefab");
        // DontDestroy on the prefab carries over to the loading screen it spawns, which is why
        // that screen survives the level change below.
        prefab.AddComponent<DontDestroy>();
        Widget<UITexture>("Sprite - Foregound", prefab);
        Obj("Icon", prefab);
        var materials = new[] { new Material(), new Material(), new Material(), new Material() };
        var manager = Obj("Scene");
        manager.AddComponent<DontDestroy>();
        var control = manager.AddComponent<SceneControl>();
        control.LoadingPrefab = prefab;
        (control.materialMainTN, control.materialDoudleDownTN, control.materialBonusTN, control.materialAnimal) = (materials[0], materials[1], materials[2], materials[3]);
        var second = Obj("Scene 2").AddComponent<SceneControl>();
        var lobby = Obj("Lobby");
        Player.Run(1);

        // The first SceneControl renames its object, and a second SceneControl is destroyed on its
        // first frame.
        Assert.Equal("SceneManager", manager.name);
        Assert.True(second == null);
        var loading = GameObject.Find("Loading Prefab(Clone)");
        var bar = loading.transform.Find("Sprite - Foregound").GetComponent<UITexture>();
        // The loading bar starts half full with the icon at x 0.
        Assert.Equal(0.5f, bar.fillAmount);
        Assert.Equal(0f, loading.transform.Find("Icon").localPosition.x);

        control.LoadLevel("12ConGiap");
        // The four bundle textures are assigned as soon as LoadLevel is called, before any frame
        // runs. The loading screen then stays up with a mid-range fill until the level finishes
        // loading.
        Assert.Equal(new[] { "12Ingame", "12DoubleDown", "12BonusGame", "12Animal" }, materials.Select(m => m.mainTexture.name));
        Player.Run(5);
        Assert.True(loading.activeSelf);
        Assert.InRange(bar.fillAmount, 0.2f, 0.8f);
        Assert.True(Player.RunUntil(() => !loading.activeSelf, 20));
        Assert.Equal("12ConGiap", SceneManager.loaded.Last());
        // Objects without DontDestroy, such as the lobby, are destroyed by the level change.
        Assert.True(lobby == null);
        Assert.True(manager != null && loading != null);
    }

    [Fact]
    public void LoadAssetsTQSPutsTheBundleTexturesOnItsMaterials()
    {
        var tqs = Obj("Assets").AddComponent<LoadAssetsTQS>();
        tqs.assetBundleName = "tqs";
        (tqs.materialMain, tqs.materialDoudleDown, tqs.materialBonus) = (new Material(), new Material(), new Material());
        Player.Run(1);
        Assert.Equal("https://bundles.example/assets/Android/", AssetBundleManager.BaseDownloadingURL);
        Assert.Equal(new[] { "Lobby", "3QDoubleDown", "3QBonusGame" },
            new[] { tqs.materialMain, tqs.materialDoudleDown, tqs.materialBonus }.Select(m => m.mainTexture.name));
        // The material textures are fetched as PNGs under the Android bundle folder for the bundle
        // name.
        Assert.Contains("https://bundles.example/assets/Android/tqs/Lobby.png", WWW.requested);
    }

    [Fact]
    public void ScreenFittingFollowsTheAspectBand()
    {
        var (w, h) = (Screen.width, Screen.height);
        try
        {
            // Screen size and `Camera.main` are global, so both are reset in finally.
            Camera.main = Obj("Camera").AddComponent<Camera>();
            var ipad = Fitted(1024, 768);
            var hd = Fitted(1920, 1080);
            // At 1024×768 the roots are fitted to 1280×850 and the lobby to 970 high; at 1920×1080
            // all three heights are 720.
            Assert.Equal((1280, 850, 970), (ipad.root.manualWidth, ipad.root.manualHeight, ipad.lobby.manualHeight));
            Assert.Equal((1280, 720, 720), (hd.root.manualWidth, hd.root.manualHeight, hd.lobby.manualHeight));
            Assert.Equal(new[] { 1.5f, 0.88f, 0.9f, 0.9f, 0f }, ipad.values);
            Assert.Equal(new[] { 1f, 1f, 1f, 1f, -122f }, hd.values);
            Assert.Equal(new Vector3(-339, -42, 0), ipad.fireworks[0].position);
            Assert.Equal(new Vector3(-120, -30, 0), hd.fireworks[4].position);
            Assert.Equal(new[] { false, true, false, false, true }, ipad.shown);
            Assert.Equal(new[] { true, false, true, false, false }, hd.shown);
            // The 2×2 background scales with the aspect, so 1024×768 gives 10·1024/768/2 ≈ 6.667
            // and 1920×1080 gives ≈ 8.889.
            Assert.Equal(10f * 1024 / 768 / 2, ipad.stretch.y, 3);
            Assert.Equal(10f * 1920 / 1080 / 2, hd.stretch.y, 3);
            // A sprite that is not square keeps its aspect: one scale on both axes.
            var wide = Widget<SpriteRenderer>("Wide");
            wide.sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(4, 2, 0)) };
            wide.gameObject.AddComponent<AutoStretchSprite>();
            Player.Run(1);
            // At the last resolution, 1920×1080, the 4×2 sprite gets 5 on both axes.
            Assert.Equal((5f, 5f), (wide.transform.localScale.x, wide.transform.localScale.y));
        }
        finally
        {
            Screen.SetResolution(w, h, false);
            Camera.main = null;
        }
    }

    /// <summary>
    /// Builds a fresh set of fitting components at the given resolution and runs one frame. It
    /// returns the scales of the first three components and of the TX dot, the particle's y
    /// position, the firework transforms, which jackpot variants are active, and the background's
    /// scale.
    /// </summary>
    static (UIRoot root, UIRoot lobby, float[] values, Transform[] fireworks, bool[] shown, Vector3 stretch) Fitted(int width, int height)
    {
        Screen.SetResolution(width, height, false);
        var root = Widget<UIRoot>("UI Root");
        root.gameObject.AddComponent<AutoAdjustScreen>().UiRoot = root;
        var lobby = Widget<UIRoot>("Lobby Root");
        lobby.gameObject.AddComponent<LobbyAutoAdjustScreen>();
        var scaled = new Component[] { Widget<AutoAdjustCanDown>("Can"), Widget<AutoAdjustDoubleDownScreen>("DD"), Widget<AutoAdjustDoubleDownScreenTDK>("DDTDK"), Widget<TXAutoAdjustButton>("TX"), Widget<AutoAdjustPositionRenderParticle>("Particle") };
        var fireworks = Enumerable.Range(1, 5).Select(i => Obj("Firework " + i).transform).ToArray();
        var fw = Widget<AutoAdjustFirework>("Fireworks");
        (fw.firework1, fw.firework2, fw.firework3, fw.firework4, fw.firework5) = (fireworks[0], fireworks[1], fireworks[2], fireworks[3], fireworks[4]);
        var jp = Widget<AutoAdjustJackpot>("Jackpot");
        (jp.jackpotHd, jp.jackpotIPad) = (Obj("HD"), Obj("IPad"));
        var tx = (TXAutoAdjustButton)scaled[3];
        (tx.jackpotHd, tx.jackpot169, tx.jackpotIPad, tx.transDot) = (Obj("TX HD"), Obj("TX 169"), Obj("TX IPad"), Obj("Dot").transform);
        var sprite = Widget<SpriteRenderer>("Background");
        sprite.sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(2, 2, 0)) };
        sprite.gameObject.AddComponent<AutoStretchSprite>();
        Player.Run(1);
        var values = scaled.Take(3).Select(c => c.transform.localScale.x).Append(tx.transDot.localScale.x).Append(scaled[4].transform.localPosition.y).ToArray();
        var shown = new[] { jp.jackpotHd, jp.jackpotIPad, tx.jackpotHd, tx.jackpot169, tx.jackpotIPad }.Select(g => g.activeSelf).ToArray();
        return (root, lobby, values, fireworks, shown, sprite.transform.localScale);
    }

    [Fact]
    public void NumbersAndFillsCountToTheirTarget()
    {
        var count = Widget<UILabel>("Chips").gameObject.AddComponent<UILabelIncrement>();
        // The member is spelled `surfix`; it is appended after the formatted number.
        count.surfix = " chip";
        var bar = Widget<UISprite>("Bar");
        var fill = bar.gameObject.AddComponent<UISpriteFillIncrement>();
        Player.Run(1);
        count.TweenValue(1500000);
        fill.SetValue(0.2f);
        fill.TweenValue(0.8f);
        // After 30 frames the count shows a third of 1,500,000 while the fill is halfway from 0.2
        // to 0.8, so the two tweens run at different rates. By 95 frames both have reached their
        // targets.
        Player.Run(30);
        Assert.Equal("500.000 chip", count.label.text);
        Assert.Equal(0.5f, bar.fillAmount, 3);
        Player.Run(65);
        Assert.Equal("1.500.000 chip", count.label.text);
        Assert.Equal(0.8f, bar.fillAmount);

        var item = Obj("Item");
        item.transform.position = new Vector3(3, 4, 0);
        var chip = Obj("Chip");
        // The chip is placed at the item's world position.
        RunAction(new SettingChipPosition { itemDictAndroid = item, chipObj = chip });
        Assert.Equal(new Vector3(3, 4, 0), chip.transform.position);
    }

    /// <summary>
    /// Records the NGUI OnClick and OnPress messages that the key binding sends to its object.
    /// </summary>
    class Clicks : MonoBehaviour
    {
        public int clicks;
        public bool? pressed;
        void OnClick() => clicks++;
        void OnPress(bool down) => pressed = down;
    }

    [Fact]
    public void KeysAndSubmitReachTheScreenOnTop()
    {
        var lobby = Obj("Lobby");
        var back = Obj("Back", lobby);
        var binding = back.AddComponent<MyButtonKeyBinding>();
        (binding.keyCode, binding.ownerScreen) = (KeyCode.Escape, lobby);
        var clicks = back.AddComponent<Clicks>();
        MainCreateScreen.screenStack.Push(lobby);
        Input.Press(KeyCode.Escape, release: true);
        Player.Run(1);
        // A released Escape sends a click and a press of false, but only while the binding's owner
        // screen is on top of the stack.
        Assert.Equal((1, (bool?)false), (clicks.clicks, clicks.pressed));

        // With a dialog on top, and again while an input has focus, Escape reaches nothing, so the
        // count stays at 1.
        MainCreateScreen.screenStack.Push(Obj("Dialog"));
        Input.Press(KeyCode.Escape, release: true);
        Player.Run(1);
        MainCreateScreen.screenStack.Pop();
        UICamera.inputHasFocus = true;
        Input.Press(KeyCode.Escape, release: true);
        Player.Run(1);
        UICamera.inputHasFocus = false;
        Assert.Equal(1, clicks.clicks);

        var form = Fsm("Form");
        form.Fsm.AddState("Typing").AddTransition("NGUI / ON SUBMIT", "Sent");
        form.Fsm.AddState("Sent");
        var input = Obj("Input");
        input.AddComponent<SubmitInput>().fsm = form;
        Player.Run(1);
        // SubmitInput turns the OnSubmit message into the NGUI / ON SUBMIT event on its FSM, which
        // moves it from Typing to Sent.
        input.SendMessage("OnSubmit");
        Assert.Equal("Sent", form.Fsm.ActiveStateName);
    }

    [Fact]
    public void InputBackgroundDimsWhileEmptyAndUnselected()
    {
        var field = Widget<UIInput>("Name");
        var background = Widget<UISprite>("Background", field.gameObject);
        field.gameObject.AddComponent<UIInputHighlight>();
        Player.Run(1);
        // The background dims to half alpha only while the field is empty and not selected; either
        // text or selection restores white.
        Assert.Equal(new Color(1, 1, 1, 0.5f), background.color);
        field.value = "an";
        Player.Run(1);
        Assert.Equal(Color.white, background.color);
        (field.value, field.isSelected) = ("", true);
        Player.Run(1);
        Assert.Equal(Color.white, background.color);
    }

    [Fact]
    public void KitExamplesAndDebugToolsDoTheirPart()
    {
        for (int i = 0; i < 3; i++) Widget<UILabel>("Label " + i);
        Obj("Tools").AddComponent<DetectLeaks>();
        GUI.shown.Clear();
        Player.Run(1);
        // The first two shown lines are skipped; the rest list each live component type with its
        // count.
        Assert.Equal(new[] { "UILabel: 3", "DetectLeaks: 1" }, GUI.shown.Skip(2));

        Obj("Launcher").AddComponent<ExampleAppLauncher>();
        GUI.click = "Gmail";
        Player.Run(1);
        Assert.Equal("LaunchGmail:example@gmail.com|Demo Email|This is message body.", AndroidAppLauncher.LastLaunch);

        // The request reaches the stand-in server; /dev/201 answers its body (bets as a string) with a refusal.
        var log = new StringWriter();
        // Console output is captured to read the request's log and is restored in finally so later
        // tests write normally.
        var stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            Obj("Rest").AddComponent<TestRest>();
            Player.Run(1);
        }
        finally { Console.SetOut(stdout); }
        Assert.Contains("Status Code: 200", log.ToString());
    }

    [Fact]
    public void InventoryExampleEquipsStoresAndAttaches()
    {
        var db = Widget<InvDatabase>("Items");
        db.items.Add(new InvBaseItem { id = 0, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 5, maxItemLevel = 9 });
        db.items.Add(new InvBaseItem { id = 1, name = "Shield", slot = InvBaseItem.Slot.Shield });
        var hero = Obj("Hero");
        // Item id 7 is not in the database, so only the sword and shield are equipped, and
        // EquipItems removes itself after its frame.
        hero.AddComponent<EquipItems>().itemIDs = new[] { 0, 1, 7 };
        Player.Run(1);
        var gear = hero.GetComponent<InvEquipment>();
        var sword = gear.GetItem(InvBaseItem.Slot.Weapon);
        Assert.Equal("Sword", sword.baseItem.name);
        Assert.InRange(sword.itemLevel, 5, 9);
        Assert.Equal("Shield", gear.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
        Assert.Null(hero.GetComponent<EquipItems>());

        var slot = Widget<UIEquipmentSlot>("Weapon Slot");
        (slot.equipment, slot.slot) = (gear, InvBaseItem.Slot.Weapon);
        var box = Widget<UIStorageSlot>("Box Slot");
        (box.storage, box.slot) = (Widget<UIItemStorage>("Box"), 2);
        // Clicking the weapon slot takes the sword off the equipment, and the next click on the
        // storage slot puts it in slot 2, so the order of the two clicks matters.
        slot.gameObject.SendMessage("OnClick");
        box.gameObject.SendMessage("OnClick");
        Assert.Null(gear.GetItem(InvBaseItem.Slot.Weapon));
        Assert.Same(sword, box.storage.GetItem(2));

        var random = Widget<EquipRandomItem>("Random");
        var bag = random.equipment = Widget<InvEquipment>("Bag");
        random.gameObject.SendMessage("OnClick");
        Assert.NotNull(bag.GetItem(InvBaseItem.Slot.Weapon) ?? bag.GetItem(InvBaseItem.Slot.Shield));

        var hand = Widget<InvAttachmentPoint>("Hand");
        var axe = Obj("Axe");
        // Attaching the same prefab again returns the existing instance. A different prefab
        // replaces it, and the old instance is gone after the next frame.
        var first = hand.Attach(axe);
        Assert.Same(first, hand.Attach(axe));
        hand.Attach(Obj("Mace"));
        Player.Run(1);
        Assert.True(first == null);
        Assert.Equal("Mace(Clone)", hand.transform.Cast<Transform>().Single().name);
    }
}
