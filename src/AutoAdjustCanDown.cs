/*
 * On wake, scales this object to 1.5 when the screen's width-to-height ratio is below 1.55, and to
 * 1 on wider screens.
 */
using UnityEngine;

public class AutoAdjustCanDown : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		float ratio = Screen.width * 1.0f / Screen.height;
		if(ratio < 1.4f){
			transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
		else if(ratio < 1.55f){
			transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
		else if(ratio < 1.7f){
			transform.localScale = Vector3.one;
		}
		else{
			transform.localScale = Vector3.one;
		}
	}
	
}
