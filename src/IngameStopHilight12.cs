/*
 * Hides the owner's bg-hilight child and stops its sprite animation, looking the child up once and
 * caching it.
 */
using UnityEngine;

public class IngameStopHilight12 : HutongGames.PlayMaker.FsmStateAction 
{

	protected GameObject bgHilight;
	
	public override void OnEnter()
	{
		base.OnEnter();
		
		if(bgHilight == null)
		{
			bgHilight = Owner.transform.Find("bg-hilight").gameObject;
		}
		UISpriteAnimation animBgHighlight = bgHilight.GetComponent<UISpriteAnimation>();
		animBgHighlight.enabled = false;
		bgHilight.SetActive(false);
		Finish();
	}
	
	
}
