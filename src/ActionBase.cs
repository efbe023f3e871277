/// <summary>
/// Gives each derived action the shared game state, fetched in Awake, plus static free-spin
/// counters.
/// </summary>
public abstract class ActionBase : HutongGames.PlayMaker.FsmStateAction {
	protected GameState gameState;
	protected static int freeSpinEarned;
	protected static int freeSpinDone;

	public override void Awake() {
		base.Awake();
		this.gameState = GameState.GetInstance();
	}
}
