/// <summary>
/// Animates the owner's label toward the stored bonus chip count.
/// </summary>
public class BonusGameUpdateChipsText : ActionBase {
	public override void OnEnter() {
		base.OnEnter();
		
		base.Owner.GetComponent<UILabelIncrement>().TweenValue(gameState.userInfo.chipsBonus);
		
		base.Finish();
	}
}
