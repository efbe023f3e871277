/*
 * Starts a download of the pay table configuration file over WWW, not through a named service. It
 * fires finishEvent, when set, on errors or an empty reply.
 */
using UnityEngine;
using System.Collections;
using HutongGames.PlayMaker;
using Procurios.Public;

public class WSGetPayTable : WSBase 
{	
		
		public FsmEvent finishEvent;
		public FsmGameObject callbackFsm;

		public override void OnEnter ()
		{
				// A random query value makes each URL differ, so no cached copy is returned.
				// base.OnEnter is not called; only web is set.
				web = new WWW ("http://www.slots-portal.example/Content/payTableConfig.xml?"+Random.value.ToString());
		}
	
		protected override void ProcessIOError (string error)
		{
				if (finishEvent != null) {
						base.Fsm.Event (finishEvent);
				}
		}

		protected override void ProcessErrorResult (int code , string message)
		{
				if (finishEvent != null) {
						base.Fsm.Event (finishEvent);
				}
		}

		protected override void ProcessEmptyResult ()
		{
				if (finishEvent != null) {
						base.Fsm.Event (finishEvent);
				}
		}
	
		protected override void ProcessSuccessResult (IDictionary result)
		{
		
		}
}
