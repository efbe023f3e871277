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

        var intro = Obj("Movie").AddComponent<IntroPlay>();
        Player.Run(1);
        Assert.Equal("VQS_Intro.mov", Handheld.movies.Last());
        Assert.True(Player.RunUntil(() => intro == null, 30));

        var shown = Obj("Game");
        var fade = shown.AddComponent<IntroShowGame>();
        fade.logo = Widget<SpriteRenderer>("GameLogo");
        var held = Obj("Held").AddComponent<IntroPlay>();
        held.enabled = false;
        held.status = new AsyncOperation { isDone = true };
        Player.Run(30);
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

        Assert.Equal("SceneManager", manager.name);
        Assert.True(second == null);
        var loading = GameObject.Find("Loading Prefab(Clone)");
        var bar = loading.transform.Find("Sprite - Foregound").GetComponent<UITexture>();
        Assert.Equal(0.5f, bar.fillAmount);
        Assert.Equal(0f, loading.transform.Find("Icon").localPosition.x);

        control.LoadLevel("12ConGiap");
        Assert.Equal(new[] { "12Ingame", "12DoubleDown", "12BonusGame", "12Animal" }, materials.Select(m => m.mainTexture.name));
        Player.Run(5);
        Assert.True(loading.activeSelf);
        Assert.InRange(bar.fillAmount, 0.2f, 0.8f);
        Assert.True(Player.RunUntil(() => !loading.activeSelf, 20));
        Assert.Equal("12ConGiap", SceneManager.loaded.Last());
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
        Assert.Contains("https://bundles.example/assets/Android/tqs/Lobby.png", WWW.requested);
    }

    [Fact]
    public void ScreenFittingFollowsTheAspectBand()
    {
        var (w, h) = (Screen.width, Screen.height);
        try
        {
            Camera.main = Obj("Camera").AddComponent<Camera>();
            var ipad = Fitted(1024, 768);
            var hd = Fitted(1920, 1080);
            Assert.Equal((1280, 850, 970), (ipad.root.manualWidth, ipad.root.manualHeight, ipad.lobby.manualHeight));
            Assert.Equal((1280, 720, 720), (hd.root.manualWidth, hd.root.manualHeight, hd.lobby.manualHeight));
            Assert.Equal(new[] { 1.5f, 0.88f, 0.9f, 0.9f, 0f }, ipad.values);
            Assert.Equal(new[] { 1f, 1f, 1f, 1f, -122f }, hd.values);
            Assert.Equal(new Vector3(-339, -42, 0), ipad.fireworks[0].position);
            Assert.Equal(new Vector3(-120, -30, 0), hd.fireworks[4].position);
            Assert.Equal(new[] { false, true, false, false, true }, ipad.shown);
            Assert.Equal(new[] { true, false, true, false, false }, hd.shown);
            Assert.Equal(10f * 1024 / 768 / 2, ipad.stretch.y, 3);
            Assert.Equal(10f * 1920 / 1080 / 2, hd.stretch.y, 3);
        }
        finally
        {
            Screen.SetResolution(w, h, false);
            Camera.main = null;
        }
    }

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
}
