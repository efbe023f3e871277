/// <summary>
/// Finishes at once with no other effect.
/// </summary>
public class CommonResetContentPosition : HutongGames.PlayMaker.FsmStateAction {
	public override void OnEnter() {
		base.OnEnter();

		base.Finish();
    }
}
