/*
 * Moves a UISprite's fillAmount linearly between two values over duration seconds, one step per
 * Update. TweenValue sets the endpoints and restarts the clock, while SetValue jumps at once and
 * stops any tween. value reports the target, not the current fill.
 */
using UnityEngine;

public class UISpriteFillIncrement : MonoBehaviour
{
    public float duration = 1f;
	protected float fromValue;
	protected float toValue;
    protected float range;
	protected UISprite sprite;
    protected float sign;
	protected bool canRun;
    protected float delta;
    
    void Start()
    {
        sprite = gameObject.GetComponent<UISprite>();
        // This captures the sprite's starting fill, which is also where the first TweenValue(to)
        // starts. A tween started later with two values passes its own from value.
        fromValue = sprite.fillAmount;
        toValue = fromValue;
    }

    void Update()
	{
        if(canRun)
        {
            delta += Time.deltaTime;
            if (delta > duration)
            {
                sprite.fillAmount = toValue;
                canRun = false;
            }
            else
            {
                // For example, from 0.2 to 0.8 with duration 1 and delta 0.5 gives 0.2 + 0.5 × 0.6
                // × 1 = 0.5; sign restores the direction that the absolute range drops.
                sprite.fillAmount = fromValue + delta/duration * range * sign;
            }
        }
	}

	public float value
	{
		get { return toValue; }
	}

	public void TweenValue (float to)
	{
		TweenValue(toValue, to);
	}

	public void TweenValue (float from, float to)
	{
		fromValue = from;
		toValue = to;

		range = Mathf.Abs(toValue - fromValue);
        sign = toValue >= fromValue ? 1 : -1;
        delta = 0f;

		canRun = fromValue != toValue;
        if(!canRun)
        {
            // This can run before Start has cached the sprite, so the sprite is fetched here.
            if (sprite == null)
            {
                sprite = gameObject.GetComponent<UISprite>();
            }
            sprite.fillAmount = toValue;
        }
	}

	public void SetValue (float value)
	{
        fromValue = value;
        toValue = value;
        canRun = false;

        if (sprite == null)
        {
            sprite = gameObject.GetComponent<UISprite>();
        }
        sprite.fillAmount = value;
	}
}
