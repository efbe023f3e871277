/// <summary>
/// Holds prize codes 0 through 5, apart from PRIZE_TYPE though both give 0 to PRIZE_NORMAL and
/// reuse 1 onward.
/// </summary>
public class PRIZE_TYPE_THAPNHI
{
    public const int PRIZE_NORMAL = 0;
    public const int PRIZE_MEGA_JACKPOT = 1;
    public const int PRIZE_JIANT_JACKPOT = 2;                
    public const int PRIZE_MINI_JACKPOT = 3;
    public const int PRIZE_BONUS_GAME_X1 = 4;
    public const int PRIZE_BONUS_GAME_X5 = 5;

}
