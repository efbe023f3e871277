/*
 * Polls the chat service and appends new lines to an NGUI label, then scrolls to the newest line.
 * OnEnter asks for messages after lastId. ProcessSuccessResult formats each record, moves lastId
 * forward and trims old lines once the count passes 50.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;


public class WSGetChat : WSBase 
{	
		
		[RequiredField]
		public FsmGameObject chatContent;
		public UIScrollBar scrollBar;

		protected UILabel contentText;
		protected UIScrollView scrollView;

		/// <summary>
		/// Holds the id of the final record in the last non-empty batch; the next request starts
		/// from it.
		/// </summary>
		protected int lastId;
		/// <summary>
		/// Counts the lines held in the label; only the trimming below uses it.
		/// </summary>
		protected int chatLines;

		public override void OnEnter ()
		{
				// The label and scroll view are found once, then cached for later entries.
				if (contentText == null) {
						contentText = chatContent.Value.transform.Find ("Content Text").GetComponent<UILabel> ();
						scrollView = chatContent.Value.GetComponent<UIScrollView> ();
				}
		
				service = "GetChat/" + lastId;
				base.OnEnter ();
		}
	
		protected override void ProcessErrorResult (int code , string message)
		{

		}
	
		protected override void ProcessIOError (string error)
		{
		
		}
	
		protected override void ProcessSuccessResult (object result)
		{
				// The reply must be a list of records, each with displayName, chat and id.
				ArrayList data = result as ArrayList;
		
				if (data.Count > 0) {
						IDictionary temp;
						string temp1 = string.Empty;
						for (int i = 0; i < data.Count; i++) {
								temp = data [i] as IDictionary;
								temp1 += "[96FFFF]" + temp ["displayName"].ToString () + "[-]: " + NGUIText.StripSymbols (temp ["chat"].ToString ()) + "\r\n";
								lastId = int.Parse (temp ["id"].ToString ());
								chatLines++;
						}
			
						// Old lines are cut from the front of the existing text only, one per
						// count above 50. For example, 48 lines plus 5 new gives 53, so three old
						// lines go. If the old text runs out first, it is emptied and the loop
						// stops.
						if (chatLines > 50) {
								string temp2 = contentText.text;
								while (chatLines > 50) {
										int index = temp2.IndexOf ("\r\n");
										if (index >= 0) {
												temp2 = temp2.Substring (index + 2);
												chatLines--;
										} else {
												temp2 = string.Empty;
												break;
										}
								}
				
								contentText.text = temp2 + temp1;
						} else {
								contentText.text += temp1;
						}
			
						// A scroll bar value of 1 shows the bottom, where the new lines were
						// added.
						scrollView.ResetPosition ();
						scrollBar.value = 1.0f;
						scrollBar.ForceUpdate ();
				}
		}

}
