/// <summary>
/// Pops the top of the shared screen stack, doing nothing when empty.
/// </summary>
public class CommonDequeueScreen : HutongGames.PlayMaker.FsmStateAction {
	public override void OnEnter() {
		base.OnEnter();
		
		if (MainCreateScreen.screenStack.Count > 0) {
			MainCreateScreen.screenStack.Pop();
		}
		
		base.Finish();
	}
}
