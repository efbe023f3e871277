/*
 * Sets the shared isNan flag and saves it as 1 or 0 under the NanTX preference, which
 * TXLoadNanOption reads back.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXEnableNan : TXActionBase {
	
	public FsmBool isEnable;
	
	public override void OnEnter()
	{
		if (isEnable.Value) {
			isNan = true;
			PlayerPrefs.SetInt("NanTX", 1);
		}
		else {
			isNan = false;
			PlayerPrefs.SetInt("NanTX", 0);
		}
		
		Finish();
	}
}
