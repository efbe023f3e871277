/// <summary>
/// Declares no members, so it behaves exactly like MainCreateScreen under its own name.
/// </summary>
public class InGameCreateScreen : MainCreateScreen
{
}
