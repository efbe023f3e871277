/*
 * After ShowGame supplies an IntroPlay, fades the logo alpha from one value to another over
 * duration, then destroys that intro once its load is done.
 */
using UnityEngine;

public class IntroShowGame : MonoBehaviour {
	public SpriteRenderer logo;
	protected IntroPlay intro;
	public float from = 0;
	public float to = 1f;
	public float duration = 1f;
	protected float delta;

	void Start()
	{
		logo.color = new Color(1,1,1,from);
	}

	public void ShowGame(IntroPlay intro)
	{
		this.intro = intro;
	}

	void Update()
	{
		if(intro != null)
		{
			if(delta < duration)
			{
				logo.color = new Color(1,1,1,from+(to-from)*delta/duration);
				delta += Time.deltaTime;
			}else
			{
				logo.color = new Color(1,1,1,to);

				// This is rechecked each frame after the fade until the load completes.
				if(intro.status.isDone)
					Destroy(intro.gameObject);
			}
		}
	}
}
