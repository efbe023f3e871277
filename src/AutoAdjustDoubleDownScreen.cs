/*
 * On wake, picks this object's uniform scale from the width-to-height ratio: 0.88 below 1.4, 0.85
 * below 1.55, 0.9 below 1.7, else 1.
 */
using UnityEngine;

public class AutoAdjustDoubleDownScreen : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		float ratio = Screen.width * 1.0f / Screen.height;
		if(ratio < 1.4f){
			transform.localScale = new Vector3(0.88f, 0.88f, 0.88f);
		}
		else if(ratio < 1.55f){
			transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
		}
		else if(ratio < 1.7f){
			transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
		}
		else{
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
	
}
