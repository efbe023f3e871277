/*
 * On wake, sets this object's local y from the width-to-height ratio: 0 below 1.4, -28 below 1.55,
 * -65 below 1.7, else -122.
 */
using UnityEngine;

public class AutoAdjustPositionRenderParticle : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		float ratio = Screen.width * 1.0f / Screen.height;
		if(ratio < 1.4f){
			transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		else if(ratio < 1.55f){
			transform.localPosition = new Vector3(0f, -28f, 0f);
		}
		else if(ratio < 1.7f){
			transform.localPosition = new Vector3(0f, -65f, 0f);
		}
		else{
			transform.localPosition = new Vector3(0f, -122f, 0f);
		}
	}
	
}
