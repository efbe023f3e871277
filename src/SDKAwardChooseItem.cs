/*
 * Highlights the chosen award-level button by setting its pressed color as its default color, and
 * resets each other listed button to the normal color.
 */
using System;
using UnityEngine;

using HutongGames.PlayMaker;

// SDK Bank
// Choose an award level
[ActionCategory("SDK")]
public class SDKAwardChooseItem : FsmStateAction
{
	// Object of clicked level
	[CheckForComponent(typeof(UIButton))]
	[RequiredField]
	public FsmGameObject selected;
	
	// Object of unclicked level
	[CheckForComponent(typeof(UIButton))]
	[RequiredField]
	public FsmGameObject[] unselected;
	
	protected Color normalColor;
	
	protected Color selectedColor;
	
	public override void Awake()
	{
		base.Awake();
		// Both colors are taken from the selected button at Awake, before any recoloring, so the
		// normal color is its original default.
		normalColor = selected.Value.GetComponent<UIButton>().defaultColor;
		selectedColor = selected.Value.GetComponent<UIButton>().pressed;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		UIButton button = selected.Value.GetComponent<UIButton>();
		button.defaultColor = selectedColor;
		button.UpdateColor(button.isEnabled);
		
		foreach(FsmGameObject other in unselected)
		{
			button = other.Value.GetComponent<UIButton>();
			button.defaultColor = normalColor;
			button.UpdateColor(button.isEnabled);
		}
		
		Finish();
	}
}
