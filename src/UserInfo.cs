/// <summary>
/// Holds an account's session credentials, identity and contact fields, chip and coin balances,
/// free spins and level progress as public fields with no behavior.
/// </summary>
public class UserInfo
{
	public string token;
	public string accessId;
	
	public int accountId;
	
	public string accountName = null;
	public string accountIP = null;

	public string phone = string.Empty;
	public string email = string.Empty;	
	public string displayName = string.Empty;

	public long chips;
	public long chipsBonus;  
	public long coins;
	public int freeSpins;

	public long acc1Chips;
	public long acc2Chips;

	public int level;
	public int currentPoint;
	public int requiredPoint;
	public string reward;
}
