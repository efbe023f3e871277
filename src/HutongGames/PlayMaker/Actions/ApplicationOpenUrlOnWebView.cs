/*
 * Opens the url either in an in-game popup web view or in the system browser, chosen by the code
 * field.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[TooltipAttribute("Open a Url link in the webview")]
	[ActionCategoryAttribute(ActionCategory.Application)]
	public class ApplicationOpenUrlOnWebView : ActionBase
	{
		[RequiredFieldAttribute]
		public FsmString url;
		
		[RequiredFieldAttribute]
		public FsmString code;

		public override void Reset()
		{
			this.url = string.Empty;
			this.code = string.Empty;
		}

		public override void OnEnter()
		{
			// Only the exact code "I" uses the web view, sized by flooring 90% of each screen
			// side; any other code goes to OpenURL.
			if (this.code.Value == "I")
			{
				PopupWebView.CustomWebView(this.url.Value, false, Mathf.FloorToInt((float)Screen.width * 0.9f), Mathf.FloorToInt((float)Screen.height * 0.9f));
			}
			else
			{
				UnityEngine.Application.OpenURL(this.url.Value);
			}
			base.Finish();
		}
	}
}
