/*
 * Reads the session id from the owner's first child's name, minus its first character, into
 * taixiuResultHistory.sessionId; a name that does not parse leaves it 0.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXDotSetSessionId : TXWSBase {
	
	public override void OnEnter()
	{
		if(int.TryParse(Owner.transform.GetChild(0).name.Remove(0, 1), out taixiuResultHistory.sessionId)) {
			
		}
	}
}
