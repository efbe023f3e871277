/// <summary>
/// Copies this toggle's state into the shared flag at the owner's name minus one, caching both on
/// first entry.
/// </summary>
public class BetlinesToggleLine : BetlinesActionBase {
	protected int cellId;
	protected UIToggle toggle;
	
	public override void OnEnter() {
		base.OnEnter();
		if (toggle == null) {
			cellId = int.Parse(base.Owner.name)-1;
			toggle = base.Owner.GetComponent<UIToggle>();
		}
		
		choosedLines[cellId] = toggle.value;
		
		base.Finish();
	}
}
