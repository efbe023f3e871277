/*
 * Tints one sprite with colorEnable and resets every sprite in spriteDisable to white, so only the
 * chosen sprite stays tinted.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXFunction : ActionBase {
	
	public UISprite spriteEnable;
	public UISprite[] spriteDisable;
	
	public Color colorEnable;
	
	public override void OnEnter()
	{
		spriteEnable.color = colorEnable;
		
		foreach (UISprite sp in spriteDisable) {
			sp.color = Color.white;
		}
		
		Finish();
	}
}
