/// <summary>
/// Holds twelve distinct integer codes numbered 1 through 12, a separate set whose values overlap
/// ICON_TYPE, so a code alone does not show which set it belongs to.
/// </summary>
public class ICON_TYPE_THAPNHI
{
    public const int ICON_RONG = 1;
    public const int ICON_KHI = 2;
    public const int ICON_HO = 3;
    public const int ICON_TRAU = 4;
    public const int ICON_RAN = 5;
    public const int ICON_MEO = 6;
    public const int ICON_CHUOT = 7;
    public const int ICON_NGUA = 8;
    public const int ICON_DE = 9;
    public const int ICON_GA = 10;
    public const int ICON_CHO = 11;
    public const int ICON_LON = 12;
}
