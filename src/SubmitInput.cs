/*
 * OnSubmit forwards to the assigned FSM as the "NGUI / ON SUBMIT" event.
 */
using UnityEngine;

public class SubmitInput : MonoBehaviour {
	
	public PlayMakerFSM fsm;
	
	public void OnSubmit(){
		fsm.SendEvent("NGUI / ON SUBMIT");
	}
}
