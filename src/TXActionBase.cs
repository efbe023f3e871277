/// <summary>
/// Base of the Tài Xỉu (dice game) actions. The table's state is static and created when the class
/// loads, so every action, and the lobby widget, shares it.
/// </summary>
public abstract class TXActionBase : ActionBase
{
	public static TaiXiuBet taixiuBet = new TaiXiuBet();
	public static TaiXiuInfo taiXiuInfo = new TaiXiuInfo();
	public static TaiXiuResult taixiuResult = new TaiXiuResult();
	public static TaiXiuLog taixiuLog = new TaiXiuLog();
	public static TaiXiuResultHistory taixiuResultHistory = new TaiXiuResultHistory();
	public static bool isNan;
}
