/*
 * Dims an input's background sprite to inactiveColor while the input is unselected and empty, and
 * restores the sprite's starting color otherwise; Start captures that color, falling back to a
 * "Background" child.
 */
using UnityEngine;

public class UIInputHighlight : MonoBehaviour
{
	public UISprite background;
	public Color inactiveColor = new Color(1, 1, 1, 0.5f);
	
	protected UIInput input;
	protected Color activeColor;
	
	// Use this for initialization
	void Start ()
	{
		if(background == null)
			background = transform.FindChild("Background").GetComponent<UISprite>();
		input = GetComponent<UIInput>();
		activeColor = background.color;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		if(!input.isSelected && input.value == string.Empty)
			background.color = inactiveColor;
		else
			background.color = activeColor;
	}
}
