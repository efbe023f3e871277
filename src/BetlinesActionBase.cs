/// <summary>
/// Holds the selected-line flags as one static array shared by all line actions.
/// </summary>
public class BetlinesActionBase : ActionBase {
	public static bool[] choosedLines;
}
