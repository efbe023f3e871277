/*
 * On wake, sets the UIRoot's manual size from the aspect ratio: width stays 1280, height is 850
 * below 1.4 (a 4:3 screen gives 1.33), 760 below 1.55, else 720.
 */
using UnityEngine;

public class AutoAdjustScreen : MonoBehaviour {
	public UIRoot UiRoot;
	// Use this for initialization
	void Awake () {
		float ratio = Screen.width * 1.0f / Screen.height;
		if(ratio < 1.4f){
			UiRoot.manualWidth = 1280;
			UiRoot.manualHeight = 850;
		}
		else if(ratio < 1.55f){
			UiRoot.manualWidth = 1280;
			UiRoot.manualHeight = 760;
		}
		else if(ratio < 1.7f){
			UiRoot.manualWidth = 1280;
			UiRoot.manualHeight = 720;
		}
		else{
			UiRoot.manualWidth = 1280;
			UiRoot.manualHeight = 720;
		}
	}
}
