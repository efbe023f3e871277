/*
 * Parses the session label's text after its first character into taixiuResultHistory.sessionId, so
 * "#1234" gives 1234. Base OnEnter is not called, so no request is started.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class TXSetSessionId : TXWSBase {
	
	[RequiredField]
	public UILabel lbSessionId;
	
	public override void OnEnter()
	{
		taixiuResultHistory.sessionId = int.Parse(lbSessionId.text.Remove(0, 1));
	}
}
