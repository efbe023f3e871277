/*
 * Shows entry 119 of the game state's eachLine in a popup web view sized to 90% of the screen,
 * e.g. 1728×972 on a 1920×1080 screen.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[TooltipAttribute("Open a Url link in the webview")]
	[ActionCategoryAttribute(ActionCategory.Application)]
	public class ApplicationOpenUrlHelpOnWebView : ActionBase
	{
		public override void OnEnter()
		{
			PopupWebView.CustomWebView(gameState.eachLine[119], false, Mathf.FloorToInt((float)Screen.width * 0.9f), Mathf.FloorToInt((float)Screen.height * 0.9f));
			base.Finish();
		}
	}
}
