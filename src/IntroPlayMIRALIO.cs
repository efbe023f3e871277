/*
 * Drives a three-stage intro timer in Update: a short wait, a logo fade-in over stage2Time, then a
 * hold, after which one PlayMaker event is broadcast to start level loading.
 */
using UnityEngine;

public class IntroPlayMIRALIO : MonoBehaviour {
	protected int stage;
	public SpriteRenderer logo;
	public float stage1Time = 0.2f;
	public float stage2Time = 1f;
	public float stage3Time = 0.8f;
	protected float time;
	protected AsyncOperation status;
	private bool	isLoad = false;
	
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		stage = 1;
		time = 0;
	}
	
	// Update is called once per frame
	void Update () {
		switch(stage)
		{
		case 1:
			if(time >= stage1Time)
			{
				time = 0;
				stage  = 2;
			}else
			{
				time += Time.deltaTime;
			}
			break;
		case 2:
			if(time >= stage2Time)
			{
				logo.color = new Color(1,1,1,1);
				time = 0;
				stage  = 3;
			}else
			{
				// Alpha ramps linearly; for example, time 0.5 with stage2Time 1 gives half
				// opacity.
				logo.color = new Color(1,1,1,time/stage2Time);
				time += Time.deltaTime;
			}
			break;
		case 3:
			if(time >= stage3Time)
			{
				if(!isLoad)
				{
					// Stage 3 keeps running every frame, so isLoad limits the broadcast to once.
					isLoad  = true;
					PlayMakerFSM.BroadcastEvent("INTRO / LoadLevel");
				}
			}
			time += Time.deltaTime;
			break;
		}  
	}
}
