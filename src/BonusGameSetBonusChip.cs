/// <summary>
/// Snapshots the current chip count as the bonus-game chip value.
/// </summary>
public class BonusGameSetBonusChip : ActionBase {
	public override void OnEnter() {
		base.OnEnter();
		
		gameState.userInfo.chipsBonus = gameState.userInfo.chips;
		
		base.Finish();
	}
}
