/*
 * Loads the leaderboard as a list of text lines and shows them in one UILabel. Failures are
 * reported through a message box on errorFsm's FSM.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;


public class WSGetLeaderboard : WSBase 
{	
		[RequiredField]
		[CheckForComponent(typeof(UILabel))]
		public FsmGameObject leaderboardContent;
		[RequiredField]
		public FsmGameObject errorFsm;
	
		protected UILabel contentText;

		public override void OnEnter ()
		{
				if (contentText == null) {
						contentText = leaderboardContent.Value.GetComponent<UILabel> ();
				}
		
				service = "GetLeaderBoard";
				base.OnEnter ();
		}
	
		protected override void ProcessErrorResult (int code, string message)
		{
				MessageBox.ShowNotification (message, errorFsm.Value.GetComponent<PlayMakerFSM> ().Fsm);
		}
	
		protected override void ProcessIOError (string error)
		{
				MessageBox.ShowNotification (error, errorFsm.Value.GetComponent<PlayMakerFSM> ().Fsm);
		}
	
		protected override void ProcessSuccessResult (object result)
		{
				System.Text.StringBuilder sb = new System.Text.StringBuilder ();
				foreach(string s in result as ArrayList) {
						// Bold tags are swapped for an NGUI colour tag and its closing [-],
						// because the label reads NGUI markup. Every entry must be a string.
						sb.Append (s.Replace ("<b>","[F87C08FF]").Replace("</b>","[-]"));
						sb.Append ("\r\n");
				}
		
				contentText.text = sb.ToString ();
		}
}
