/*
 * Animates a UILabel's number from one long to another over duration seconds, formatted by
 * GameState.FormatLong with surfix appended. TweenValue sets the start, end and direction, and
 * Update then rewrites the text each frame until the time runs out and the exact target is shown.
 */
using UnityEngine;

public class UILabelIncrement : MonoBehaviour
{
	protected long fromValue;
	protected long toValue;
	
	public float duration = 1.5f;
	protected float range;
	public UILabel label;
	
	public string surfix = string.Empty;
	
	protected int sign;
	protected bool canRun;
	protected float delta;

	void Start(){
		label = gameObject.GetComponent<UILabel>();
	}

	void Update(){
		if(canRun)
		{
			delta += Time.deltaTime;
			if(delta > duration)
			{
				label.text = GameState.FormatLong(toValue) + surfix;
				canRun = false;
			}
			else
				label.text = GameState.FormatLong((long)Mathf.Round( fromValue + (delta/duration) * range * sign)) + surfix;
		}
	}
	
	#region Public Properties
	
	public long value{ get{return toValue;}}
	
	#endregion
	#region Public Methods
	
	public void TweenValue(long to)
	{
		// Starts from the last target, so a chain of calls continues from where the previous tween
		// was headed.
		TweenValue(toValue, to);
	}
	
	public void TweenValue(long from, long to)
	{
		fromValue = from;
		toValue = to;
		range = Mathf.Abs(toValue - fromValue);
		sign = (toValue < fromValue) ? -1 : 1;
		delta = 0;
		// Equal values skip the animation and write the final text at once.
		canRun = (fromValue!=toValue)?true:false;
		
		// update the text
		if(canRun==false)
		{
			if(label == null)
				label = gameObject.GetComponent<UILabel>();
			
			label.text = GameState.FormatLong(toValue) + surfix;
		}
	}
	
	public void SetValue(int value)
	{
		canRun = false;
		
		fromValue = value;
		toValue = value;
		if(label == null)
			label = gameObject.GetComponent<UILabel>();
		label.text = GameState.FormatLong(value) + surfix;
	}
	
	public void SetValueText(string valueText)
	{
		if(label == null)
			label = gameObject.GetComponent<UILabel>();
		label.text = valueText;
	}
	
	#endregion
}
