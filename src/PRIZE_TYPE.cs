/// <summary>
/// Holds prize category codes 0 through 4, with 0 as PRIZE_NORMAL.
/// </summary>
public class PRIZE_TYPE
{
    public const int PRIZE_NORMAL = 0;
    public const int PRIZE_JACKPOT = 1;                
    public const int PRIZE_BONUS_GAME = 2;
    public const int PRIZE_FREE_SPIN = 3;
    public const int PRIZE_SPECIAL = 4;

}
