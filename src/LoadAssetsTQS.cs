/*
 * Loads three textures from one asset bundle and sets them on three materials. Start runs
 * Initialize, which keeps the object across scene loads, sets AssetBundleManager's download base,
 * waits for the manifest, then loads the textures. LoadTQS, run from the context menu, only logs
 * the bundle's hash and whether that version is cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using AssetBundles;

public class LoadAssetsTQS : MonoBehaviour
{
    public const string AssetBundlesOutputPath = "/AssetBundles/";

    /// <summary>
    /// The bundle that all three textures come from, and the one LoadTQS looks up in the manifest.
    /// </summary>
    public string assetBundleName;

    // Use this for initialization
    void Start () 
    {
        StartCoroutine(Initialize());
    }

    public Material materialMain;
    public Material materialDoudleDown;
    public Material materialBonus;
    [ContextMenu("TQSTiling")]
    public void LoadTQS()
    {
        // The manifest object comes from the load that Initialize starts, so run this only after
        // Initialize has finished.
        Hash128 latestAssetBundle = AssetBundleManager.AssetBundleManifestObject.GetAssetBundleHash(assetBundleName);

        Debug.Log("Hash:  " + latestAssetBundle);
        Debug.Log(Caching.IsVersionCached("https://bundles.example/assets/", latestAssetBundle));
    }

    IEnumerator CoLoadTQS()
    {
        yield return StartCoroutine(InstantiateGameObjectAsync(this.assetBundleName));
    }

    protected IEnumerator Initialize()
    {
        // Don't destroy this gameObject as we depend on it to run the loading script.
        DontDestroyOnLoad(gameObject);

        AssetBundleManager.SetSourceAssetBundleURL("https://bundles.example/assets/");
        Debug.Log("BaseDownloadingURL: " + AssetBundleManager.BaseDownloadingURL);


        // Initialize AssetBundleManifest which loads the AssetBundleManifest object.
        var request = AssetBundleManager.Initialize();
        // A null request leaves nothing to wait for, so loading goes straight on to the textures.
        if (request != null)
            yield return StartCoroutine(request);
        yield return StartCoroutine(CoLoadTQS());
    }

    protected IEnumerator InstantiateGameObjectAsync(string assetBundleName)
    {
        // This is simply to get the elapsed time for this phase of AssetLoading.
        float startTime = Time.realtimeSinceStartup;

        // Load asset.
        AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(assetBundleName, "Lobby", typeof(Texture2D));

        // Any null request ends the coroutine, so later materials keep their old textures and no
        // timing is logged.
        if (request == null)
            yield break;

        yield return StartCoroutine(request);

        materialMain.mainTexture = request.GetAsset<Texture2D>();

        request = AssetBundleManager.LoadAssetAsync(assetBundleName, "3QDoubleDown", typeof(Texture2D));
        if (request == null)
            yield break;

        yield return StartCoroutine(request);
        materialDoudleDown.mainTexture = request.GetAsset<Texture2D>();

        request = AssetBundleManager.LoadAssetAsync(assetBundleName, "3QBonusGame", typeof(Texture2D));
        if (request == null)
            yield break;

        yield return StartCoroutine(request);
        materialBonus.mainTexture = request.GetAsset<Texture2D>();

        // Calculate and display the elapsed time.
        float elapsedTime = Time.realtimeSinceStartup - startTime;
        // Only the main material's texture decides the message; the time covers all three loads.
        Debug.Log((materialMain.mainTexture != null ? " was" : " was not") + " loaded successfully in " + elapsedTime + " seconds");
    }
}
