/// <summary>
/// Pushes a screen onto the shared screen stack, first emptying it when clearStack is set, which is
/// the default.
/// </summary>
public class CommonEnqueueScreen : HutongGames.PlayMaker.FsmStateAction {
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public HutongGames.PlayMaker.FsmGameObject screen;
	[HutongGames.PlayMaker.RequiredFieldAttribute]
	public HutongGames.PlayMaker.FsmBool clearStack = true;

	public override void OnEnter() {
		base.OnEnter();
		
		if(clearStack.Value) {
			MainCreateScreen.screenStack.Clear();
		}
		
		MainCreateScreen.screenStack.Push(screen.Value);
		
		base.Finish();
	}
}
