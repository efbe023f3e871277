/// <summary>
/// Finishes at once on entry and does nothing else.
/// </summary>
public class SettingsShowStarSafe : ActionBase {
    public override void OnEnter() {
        base.OnEnter();
        Finish();
    }
}
