/*
 * Shows one page of the player's spin history in a fixed set of row labels. OnEnter picks the page
 * from currentPage plus a step passed in the FSM event data. ProcessSuccessResult fills rows from
 * the reply and blanks rows past the end. Errors appear in a message box on errorFsm's FSM.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;


public class WSGetSpinHistory : WSBase 
{	
		[RequiredField]
		public FsmGameObject[] rowTexts;
		[RequiredField]
		public FsmGameObject pageText;
		[RequiredField]
		public FsmGameObject errorFsm;
	
		/// <summary>
		/// Holds the page number from the last reply; it is 0 before any reply.
		/// </summary>
		protected int currentPage;
		/// <summary>
		/// Indexed by slotsId − 1, so only slot ids 1 to 3 have names.
		/// </summary>
		protected string[] ROOM_NAMES = new string[]{
			"Nông dân",
			"Quý tộc",
			"Hoàng gia"
		};

		public override void OnEnter ()
		{
				// The event data carries a page step. For example, currentPage 1 with −1 gives 0,
				// which is raised to page 1.
				int page = currentPage + Fsm.EventData.IntData;
				if (page <= 0) {
						page = 1;
				}
				// Cleared so a later entry without a new step reloads the current page instead of
				// moving again.
				Fsm.EventData.IntData = 0;
		
				service = "GetSpinHistory/" + gameState.userInfo.token + "/" + page;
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
	
		protected override void ProcessSuccessResult (IDictionary result)
		{
				// The page shown is taken from the reply, not from the number that was requested.
				currentPage = int.Parse (result ["page"].ToString ());
				pageText.Value.GetComponent<UILabel> ().text = currentPage.ToString ();
				ArrayList list = result ["data"] as ArrayList;
				IDictionary temp;
				Transform tf;
				// Rows beyond the returned records have all five labels emptied, so entries from a
				// previous page do not remain.
				for (int i=0; i<rowTexts.Length; i++) {
						if (i < list.Count) {
								temp = list [i] as IDictionary;
								rowTexts [i].Value.GetComponent<UILabel> ().text = temp ["time"].ToString ();
								tf = rowTexts [i].Value.transform;
								tf.Find ("2 Phong").GetComponent<UILabel> ().text = ROOM_NAMES [int.Parse (temp ["slotsId"].ToString ()) - 1];
								tf.Find ("3 SaoDat").GetComponent<UILabel> ().text = temp ["bet"].ToString ();
								tf.Find ("4 KetQua").GetComponent<UILabel> ().text = temp ["prize"].ToString ();
								tf.Find ("5 GiaiThuong").GetComponent<UILabel> ().text = temp ["winChips"].ToString ();
						} else {
								rowTexts [i].Value.GetComponent<UILabel> ().text = string.Empty;
								tf = rowTexts [i].Value.transform;
								tf.Find ("2 Phong").GetComponent<UILabel> ().text = string.Empty;
								tf.Find ("3 SaoDat").GetComponent<UILabel> ().text = string.Empty;
								tf.Find ("4 KetQua").GetComponent<UILabel> ().text = string.Empty;
								tf.Find ("5 GiaiThuong").GetComponent<UILabel> ().text = string.Empty;
						}
				}
		}

}
