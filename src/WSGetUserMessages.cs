/*
 * Loads the player's inbox and builds one row per message in a UITable. Awake hides the owner's
 * children, and OnEnter calls GetUserMessages with serviceId and token. ProcessSuccessResult
 * either shows the no-message label or rebuilds the rows, repositions the table and resets the
 * scroll view, then fires successEvent. Each failure shows a message box and fires failEvent.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;


public class WSGetUserMessages : WSBase 
{	
		[RequiredField]
		[CheckForComponent(typeof(UITable))]
		public FsmGameObject messageTable;
		[RequiredField]
		public FsmGameObject messageItemPrefab;
		[RequiredField]
		[CheckForComponent(typeof(UILabel))]
		public FsmGameObject noMessageLabel;
		[RequiredField]
		public UIScrollView scrollView;
		public UIScrollBar scrollBar;
		[RequiredField]
		public FsmEvent successEvent;
		[RequiredField]
		public FsmEvent failEvent;
	
		public override void Awake ()
		{
				base.Awake ();
		
				// All child objects of the owner start hidden until a reply decides what to show.
				Transform tf = base.Owner.transform;
				for (int i=0; i< tf.childCount; i++) {
						tf.GetChild (i).gameObject.SetActive (false);
				}
		}

		public override void OnEnter ()
		{
				service = "GetUserMessages/" + gameState.serviceId + "/" + gameState.userInfo.token;
				base.OnEnter ();
		}
	
		protected override void ProcessIOError (string error)
		{
				MessageBox.ShowNotification (error);
				base.Fsm.Event (failEvent);
		}

		protected override void ProcessErrorResult (int code , string message)
		{
				MessageBox.ShowNotification (message);
				base.Fsm.Event (failEvent);
		}

		protected override void ProcessEmptyResult ()
		{
				MessageBox.ShowNotification ("Không lấy được danh sách tin nhắn cho bạn");
				base.Fsm.Event (failEvent);
		}
	
		protected override void ProcessSuccessResult (IDictionary result)
		{
				ArrayList temp = (ArrayList)result ["messages"];
				// An empty list only swaps label and table visibility; rows from an earlier load
				// stay under the hidden table.
				if (temp.Count == 0) {
						noMessageLabel.Value.SetActive (true);
						messageTable.Value.SetActive (false);
				} else {
						UnityEngine.Object itemPrefab = messageItemPrefab.Value;
			
						Transform tableTf = messageTable.Value.transform;
						// The rows of the last load are taken out first, so entering again shows each
						// message once.
						while (tableTf.childCount > 0) {
								Transform old = tableTf.GetChild (0);
								// Destroy takes effect at the end of the frame, so the row is
								// unparented first. Otherwise childCount would not drop and the
								// loop would not end.
								old.parent = null;
								Object.Destroy (old.gameObject);
						}
						for (int i=0; i< temp.Count; i++) {
								GameObject item = (GameObject)Object.Instantiate (itemPrefab);
								Transform tf = item.transform;
								// Parenting keeps world values, so local position and scale are
								// reset to place each row at the table's origin before Reposition
								// lays them out.
								tf.parent = tableTf;
								tf.localPosition = Vector3.zero;
								tf.localScale = new Vector3 (1, 1, 1);
								item.SetActive (true);
				
								IDictionary data = temp [i] as IDictionary;
								tf.FindChild ("Title").GetComponent<UILabel> ().text = data ["title"].ToString ();
								// "HH" is the 24-hour clock, so an afternoon time reads as such.
								tf.FindChild ("Date").GetComponent<UILabel> ().text = System.DateTime.Parse (data ["created"].ToString ()).ToString ("dd-MM-yyyy HH:mm");
								tf.FindChild ("Message").GetComponent<UILabel> ().text = data ["content"].ToString ();
						}
			
						noMessageLabel.Value.SetActive (false);
						messageTable.Value.SetActive (true);
						// Runs after all rows exist, so the layout covers every message.
						messageTable.Value.GetComponent<UITable> ().Reposition ();
						if (scrollView != null) {
								scrollView.ResetPosition ();
						}
				}
		
				base.Fsm.Event (successEvent);
		}
}
