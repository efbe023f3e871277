/// <summary>
/// Holds integer codes 1 through 7 for symbol kinds, each value distinct and none zero.
/// </summary>
public class ICON_TYPE
{
    public const int ICON_CROWN = 1;
    public const int ICON_SEVEN = 2;
    public const int ICON_BELL = 3;                
    public const int ICON_STAR = 4;
    public const int ICON_CLOVER = 5;                
    public const int ICON_APPLE = 6;
    public const int ICON_BONUS = 7;
}
