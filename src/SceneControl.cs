/*
 * Keeps one scene-loading object with a progress screen and loads scenes asynchronously, filling a
 * bar and moving an icon as loading advances. For the 12ConGiap scene it first initializes the
 * asset bundle manager and loads four textures from a bundle into the assigned materials, each
 * load waiting for the previous one to finish.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;

public class SceneControl: MonoBehaviour {
	public GameObject LoadingPrefab;
    public GameObject IAPPrefab;
    public Material materialMainTN;
    public Material materialDoudleDownTN;
    public Material materialBonusTN;
    public Material materialAnimal;

    public const string AssetBundlesOutputPath = "/AssetBundles/";
    
    private GameObject _loadingObj;
    private Transform _tranIcon;
    private UITexture _textureLoading;
    private Vector3 _posIcon;
	private string assetBundleName = "thapnhi";

	void Awake ()
	{
		// The first instance renames itself SceneManager so later copies find it and destroy
		// themselves, leaving a single loader.
		if (GameObject.Find("SceneManager") == null) {
			Application.targetFrameRate = 60;
			gameObject.name = "SceneManager";
			_loadingObj = Instantiate(LoadingPrefab) as GameObject;
			_textureLoading = _loadingObj.transform.FindChild("Sprite - Foregound").GetComponent<UITexture>();
			_tranIcon = (Transform)_loadingObj.transform.FindChild("Icon").transform;
			_posIcon = _tranIcon.localPosition;
			// The loading screen starts half filled, with the icon at the horizontal centre.
			_textureLoading.fillAmount = 0.5f;
			_posIcon.x = 0f;
			_tranIcon.localPosition = _posIcon;
		} else {
			Destroy (gameObject);
		}
	}
    
    void Start()
    {
    }
    
	public void LoadLevel(string levelName) {
		StartCoroutine(LevelCoroutine(levelName));
	}
	
	IEnumerator LevelCoroutine(string levelName) {
        _loadingObj.SetActive(true);
		switch (levelName)
		{
  		case "12ConGiap":
			// Both steps finish before the scene load starts, so the materials already hold their
			// textures when the scene appears.
			yield return StartCoroutine(Initialize());
			yield return StartCoroutine(InstantiateGameObjectAsync(assetBundleName));
   			break;
		}
        
		AsyncOperation async = SceneManager.LoadSceneAsync(levelName);

		// With activation allowed, the scene switches as soon as loading ends, which lets isDone
		// become true and ends the loop.
		async.allowSceneActivation = true;

		// wait for loaded level to load //
		while (!async.isDone) {
           // progress stops at 0.9 until activation, so dividing by 0.9 maps it onto a full bar.
           // For example, 0.45 gives fill 0.5 and icon x -250+225 = -25.
           _textureLoading.fillAmount = async.progress/0.9f;
           _posIcon.x = -250+(500*async.progress);
           _tranIcon.localPosition = _posIcon;
			yield return null;
		}
        _loadingObj.SetActive(false);
	}
    
	// Initialize the downloading url and AssetBundleManifest object.
	protected IEnumerator Initialize()
	{
        DontDestroyOnLoad(gameObject);

        // Don't destroy this gameObject as we depend on it to run the loading script.
		AssetBundleManager.SetSourceAssetBundleURL ("https://bundles.example/vqmm/");
		// Initialize AssetBundleManifest which loads the AssetBundleManifest object.
		var request = AssetBundleManager.Initialize();
		if (request != null) {
			yield return StartCoroutine(request);
		}
	}
    

	/// <summary>
	/// The parameter shadows the field of the same name; LevelCoroutine passes that field in.
	/// </summary>
	protected IEnumerator InstantiateGameObjectAsync(string assetBundleName)
	{
		// This is simply to get the elapsed time for this phase of AssetLoading.
		float startTime = Time.realtimeSinceStartup;
        
		// Load asset from assetBundle.
		AssetBundleLoadAssetOperation request = AssetBundleManager.LoadAssetAsync(assetBundleName, "12Ingame", typeof(Texture2D));
        
		// A null request ends the coroutine early and leaves this and later materials untouched.
		// LevelCoroutine still goes on to load the scene.
		if (request == null)
		{
            yield break;
        }
        
		yield return StartCoroutine(request);
        
        materialMainTN.mainTexture = request.GetAsset<Texture2D>();
        request = AssetBundleManager.LoadAssetAsync(assetBundleName, "12DoubleDown", typeof(Texture2D));
        if (request == null)
		{
            yield break;
        }
        
		yield return StartCoroutine(request);
        materialDoudleDownTN.mainTexture = request.GetAsset<Texture2D>();

        request = AssetBundleManager.LoadAssetAsync(assetBundleName, "12BonusGame", typeof(Texture2D));
        if (request == null)
		{
            yield break;
        }
		yield return StartCoroutine(request);
        materialBonusTN.mainTexture = request.GetAsset<Texture2D>();

        request = AssetBundleManager.LoadAssetAsync(assetBundleName, "12Animal", typeof(Texture2D));
        if (request == null)
		{
            yield break;
        }
		yield return StartCoroutine(request);
        materialAnimal.mainTexture = request.GetAsset<Texture2D>();

		// Calculate and display the elapsed time.
		float elapsedTime = Time.realtimeSinceStartup - startTime;
		// Success is judged only from the first texture.
		Debug.Log((materialMainTN.mainTexture == null ? " was not" : " was") + " loaded successfully in " + elapsedTime + " seconds");
	}
}
