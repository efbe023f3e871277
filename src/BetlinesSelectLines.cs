/// <summary>
/// Sets every shared line flag in one pass according to the chosen preset, then fires the success
/// event.
/// </summary>
public class BetlinesSelectLines : BetlinesActionBase {
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public SelectLinesType selectLines;
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public HutongGames.PlayMaker.FsmEventTarget successTarget;
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public HutongGames.PlayMaker.FsmEvent successEvent;
	
	public override void OnEnter() {
		base.OnEnter();
		switch (selectLines) {
		case SelectLinesType.Select_All:
			for(int i = 0; i < choosedLines.Length; i++) {
				choosedLines[i] = true;
			}
			break;
		// Index i is line i+1, so odd indices mark the even lines: 2, 4, 6 and so on.
		case SelectLinesType.Select_Even:
			for(int i = 0; i < choosedLines.Length; i++) {
				choosedLines[i] = (i % 2 != 0);
			}
			break;
		case SelectLinesType.Select_None:
			for(int i = 0; i < choosedLines.Length; i++) {
				choosedLines[i] = false;
			}
			choosedLines[0] = true;
			break;
		case SelectLinesType.Select_Odd:
			for(int i = 0; i < choosedLines.Length; i++) {
				choosedLines[i] = (i % 2 == 0);
			}
			break;
		}
	
		base.Fsm.Event(successTarget, successEvent);
		base.Finish();
	}
	
	public enum SelectLinesType
	{
		Select_All,
		Select_Odd,
		Select_Even,
		Select_None,
	}
}
