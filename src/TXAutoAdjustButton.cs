/*
 * Picks which of three jackpot objects to show, and how to scale the dot transform, from the
 * screen's width-to-height ratio once on Awake.
 */
using UnityEngine;

public class TXAutoAdjustButton : MonoBehaviour {
	public GameObject jackpotHd;
	public GameObject jackpot169;
	public GameObject jackpotIPad;
	public Transform transDot;

	void Awake () 
	{
		// Bands: below 1.4 (1024x768, 1.33) the iPad object, below 1.55 (960x640, 1.5) the Hd
		// object, below 1.7 (1280x800, 1.6) the 169 object, and wider (1920x1080, 1.78) the Hd
		// object again; the dot shrinks to 0.9 only below 1.55.
		float ratio = (float)Screen.width / (float)Screen.height;
		
		if (ratio < 1.4f) 
		{
			jackpotHd.SetActive(false);
			jackpot169.SetActive(false);
			jackpotIPad.SetActive(true);
			transDot.localScale = new Vector3(.9f, .9f);
		}
		else if (ratio < 1.55f)
		{
			jackpotHd.SetActive(true);
			jackpot169.SetActive(false);
			jackpotIPad.SetActive(false);
			transDot.localScale = new Vector3(.9f, .9f);
		}
		else if (ratio < 1.7f)
		{
			jackpotHd.SetActive(false);
			jackpot169.SetActive(true);
			jackpotIPad.SetActive(false);
			transDot.localScale = Vector3.one;
		}
		else {
			jackpotHd.SetActive(true);
			jackpot169.SetActive(false);
			jackpotIPad.SetActive(false);
			transDot.localScale = Vector3.one;
		}
	}
}
