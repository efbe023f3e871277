/// <summary>
/// Pushes the shared flag into the toggle whose owner's name is its 1-based line number.
/// </summary>
public class BetlinesUpdateState : BetlinesActionBase {
	protected int cellId;
	protected UIToggle toggle;
	
	public override void OnEnter() {
		base.OnEnter();
		if (toggle == null) {
			cellId = int.Parse(base.Owner.name)-1;
			toggle = base.Owner.GetComponent<UIToggle>();
		}
		
		toggle.value = choosedLines[cellId];
		
		base.Finish();
	}
}
