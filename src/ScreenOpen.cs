/// <summary>
/// The screen that the companion app opens on (ApplicationOpenApp passes its name).
/// </summary>
public enum ScreenOpen
{
	Home,
	Charging,
	Award,
	Account
}
