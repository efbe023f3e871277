/*
 * On wake, sets the UI root's fixed height from the screen's width-to-height ratio: 4:3 (1.33)
 * gets 970 and 16:9 (1.78) gets 720.
 */
using UnityEngine;
public class LobbyAutoAdjustScreen : MonoBehaviour {
	private UIRoot _uiRoot;
	void Awake()
	{
		_uiRoot = GetComponent<UIRoot>();
		
		float ratio = ((float)Screen.width / (float)Screen.height);
		if(ratio < 1.4f)
		{
			_uiRoot.manualHeight = 970;
		}
		else if(ratio < 1.55f)
		{
			_uiRoot.manualHeight = 860;
		}
		else if(ratio < 1.7f)
		{
			_uiRoot.manualHeight = 810;
		}
		else
		{
			_uiRoot.manualHeight = 720;
		}
	}
}
