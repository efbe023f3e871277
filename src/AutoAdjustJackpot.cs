/*
 * On wake, shows jackpotIPad and hides jackpotHd when the width-to-height ratio is below 1.7, and
 * does the reverse on wider screens; both references must be assigned.
 */
using UnityEngine;

public class AutoAdjustJackpot : MonoBehaviour {
	
	public GameObject jackpotHd;
	public GameObject jackpotIPad;
	
	// Use this for initialization
	void Awake () {
		float ratio = Screen.width * 1.0f / Screen.height;
		if(ratio < 1.4f){
			jackpotHd.SetActive(false);
			jackpotIPad.SetActive(true);
		}
		else if(ratio < 1.55f){
			jackpotHd.SetActive(false);
			jackpotIPad.SetActive(true);
		}
		else if(ratio < 1.7f){
			jackpotHd.SetActive(false);
			jackpotIPad.SetActive(true);
		}
		else{
			jackpotHd.SetActive(true);
			jackpotIPad.SetActive(false);
		}
	}
	
}
