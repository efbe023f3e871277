using UnityEngine;

/// <summary>
/// Shows the logo of a card or bank: while enabled, it downloads the picture at url once and sets
/// it on the UITexture of its object.
/// </summary>
public class DownloadTextureSDK : MonoBehaviour
{
	public CardType Type;
	public string url;
	private string shownUrl;

	void Update()
	{
		if (string.IsNullOrEmpty(url) || url == shownUrl) {
			return;
		}
		shownUrl = url;
		WWW www = new WWW(url);
		if (www.error == null) {
			GetComponent<UITexture>().mainTexture = www.texture;
		} else {
			Debug.Log(www.error);
		}
	}
}
