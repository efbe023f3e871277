/*
 * Starts loading the game scene additively while a full-screen intro movie plays, shows the
 * loading object shortly after, and destroys itself once the load finishes.
 */
using UnityEngine;
using System.Collections;

public class IntroPlay : MonoBehaviour {

	public GameObject gameLoading;
	[HideInInspector]
	public AsyncOperation status;

	void	Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		StartCoroutine(PlayIntro());
	}

	IEnumerator PlayIntro() {
		status = Application.LoadLevelAdditiveAsync("SlotsKing - Game");
		Handheld.PlayFullScreenMovie ("VQS_Intro.mov", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.None);

		yield return new WaitForSeconds(0.3f);
		gameLoading.SetActive(true);
		yield return null;
	}
	
	void Update () 
	{
		// status stays null until the coroutine starts the load.
		if(status != null && status.isDone)
		{
			Destroy(gameObject);
		}
	}
}
