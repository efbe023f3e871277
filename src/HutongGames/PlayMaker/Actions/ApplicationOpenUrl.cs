/*
 * Opens the url: in the web player through a JavaScript window.open call with the given window
 * title, elsewhere through Application.OpenURL.
 */
namespace HutongGames.PlayMaker.Actions
{
	[TooltipAttribute("Open a Url link in the browser")]
	[ActionCategoryAttribute(ActionCategory.Application)]
	public class ApplicationOpenUrl : FsmStateAction
	{
		[RequiredFieldAttribute]
		public FsmString url;
		[TooltipAttribute("When in webPlayer, will open a new window, define the name of that window here.")]
		public FsmString WebWindowTitle;

		public override void Reset()
		{
			// Reset leaves the url empty through the string-to-FsmString conversion.
			this.url = string.Empty;
		}

		public override void OnEnter()
		{
			if (UnityEngine.Application.isWebPlayer)
			{
				UnityEngine.Application.ExternalEval("window.open('" + this.url + "','" + this.WebWindowTitle.Value + "')");
			}
			else
			{
				UnityEngine.Application.OpenURL(this.url.Value);
			}
			base.Finish();
		}
	}
}
