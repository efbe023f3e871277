/// <summary>
/// Carries a room's bet and jackpot with the jackpot winner's name and chips; the parameterless
/// constructor leaves numbers zero and the name null.
/// </summary>
public class RoomInfo
{
    public int bet, jackpot;
    public string nameWinjackpot;
    public int chipWinjackpot;
    public RoomInfo()
    {
    }
    public RoomInfo(int bet, int jackpot, string name, int chip)
    {
        this.bet = bet;
        this.jackpot = jackpot;
        nameWinjackpot = name;
        chipWinjackpot = chip;
    }
}  
