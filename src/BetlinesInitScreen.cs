public class BetlinesInitScreen : BetlinesActionBase {
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public HutongGames.PlayMaker.FsmEventTarget successTarget;
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public HutongGames.PlayMaker.FsmEvent successEvent;

	public override void OnEnter() {
		base.OnEnter();
		
		// Created with 20 slots, or again when another screen left an array of another size. Later
		// calls only set flags and never clear them.
		if (choosedLines == null || choosedLines.Length != 20) {
			choosedLines = new bool[20];
		}
		
		for(int i = 0; i < gameState.betLines.Count; i++) {
			// betLines holds 1-based numbers, so a value outside 1..20 throws.
			choosedLines[int.Parse(gameState.betLines[i].ToString())-1] = true;
		}
	
		base.Fsm.Event(successTarget, successEvent);
		base.Finish();
	}
}
