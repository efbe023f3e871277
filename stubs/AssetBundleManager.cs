// Stands in for Unity's AssetBundleManager sample (namespace AssetBundles): no bundle files are built or
// unpacked. Each named asset is fetched through WWW (so from the game-server stand-in) as
// <base URL><platform>/<bundle>/<asset>.png, and the answers are src/AssetBundles' operation types, so
// this file is compiled into the Game assembly.
using System;
using UnityEngine;

namespace AssetBundles
{
	public class AssetBundleManager
	{
		public static string BaseDownloadingURL { get; set; }
		public static AssetBundleManifest AssetBundleManifestObject { get; set; }

		public static void SetSourceAssetBundleURL(string absolutePath)
		{
			if (!absolutePath.EndsWith("/")) absolutePath += "/";
			BaseDownloadingURL = absolutePath + "Android/";
		}

		/// <summary>Makes the manifest; the operation is done at once.</summary>
		public static AssetBundleLoadOperation Initialize()
		{
			AssetBundleManifestObject = new AssetBundleManifest();
			return new AssetBundleLoadAssetOperationSimulation(AssetBundleManifestObject);
		}

		/// <summary>Downloads the asset (WWW answers at once); a failed download gives a null asset.</summary>
		public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
		{
			var www = new WWW(BaseDownloadingURL + assetBundleName + "/" + assetName + ".png");
			Texture2D asset = null;
			if (www.error != null) Debug.LogError("Failed downloading " + www.url + ": " + www.error);
			else { asset = www.texture; asset.name = assetName; }
			return new AssetBundleLoadAssetOperationSimulation(asset);
		}
	}
}
