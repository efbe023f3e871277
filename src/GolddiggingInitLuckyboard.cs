/*
 * Treats each child of the owner as a lucky board slot and resets it: its button is enabled again,
 * its coin background and value label are hidden, and its gold sprite and value label get full
 * alpha back.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class GolddiggingInitLuckyboard : FsmStateAction
{
	public override void OnEnter()
	{
		base.OnEnter();
		GameObject gameObject = base.Owner;
		GameObject gameObject2;
		foreach (Transform item in gameObject.transform)
		{
			item.gameObject.GetComponent<UIButton>().isEnabled = true;
			item.Find("Sprite (coin-bg)").gameObject.SetActive(false);
			ResetAlpha(item.Find("Sprite (gold)").gameObject.GetComponent<UISprite>());
			gameObject2 = item.Find("value").gameObject;
			gameObject2.SetActive(false);
			ResetAlpha(gameObject2.GetComponent<UILabel>());
		}
		Finish();
	}

	/// <summary>
	/// Only alpha changes; the RGB part of the widget colour is kept.
	/// </summary>
	protected void ResetAlpha(UIWidget widget)
	{
		Color color = widget.color;
		color.a = 1f;
		widget.color = color;
	}
}
