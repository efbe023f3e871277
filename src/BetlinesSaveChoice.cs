/// <summary>
/// Rebuilds the game state's bet lines from the shared flags as 1-based numbers and writes them as
/// text; flags set at indices 0, 2 and 3 give "[1,3,4]".
/// </summary>
public class BetlinesSaveChoice : BetlinesActionBase {
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public HutongGames.PlayMaker.FsmEventTarget successTarget;
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public HutongGames.PlayMaker.FsmEvent successEvent;

	public override void OnEnter() {
		bool fixSelectOne = false;
		base.OnEnter();
		gameState.betLines.Clear();
		for(int i = 0; i < choosedLines.Length; i++) {
			if (choosedLines[i]){
				gameState.betLines.Add(i+1);
			}
		}
		if (gameState.betLines.Count == 0) {
			gameState.betLines.Add(1);
			choosedLines[0] = true;
			fixSelectOne = true;
		}
		gameState.betLinesText = "["+gameState.betLines[0].ToString();
		for(int i = 1; i < gameState.betLines.Count; i++) {
			gameState.betLinesText += ","+gameState.betLines[i].ToString();
		}
		gameState.betLinesText+="]";
		if (fixSelectOne) {
			base.Fsm.Event(successTarget, successEvent);
		}
		base.Finish();
	}
}
