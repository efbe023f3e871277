/*
 * Fills the chip exchange screen from a web service reply. OnEnter hides the label and button and
 * sets the service path from the user's token before base.OnEnter runs. A success reply shows
 * either the not-enough text with the button hidden, or the exchange offer with the button shown.
 * An error or I/O failure hides the whole owner object before the base handling.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class ExchangechipsUpdateScreen : WSBase
{
	/// <summary>
	/// Placeholders are {0} total, {1} coins, {2} chips, {3} chips to transfer and {4} coins
	/// received; the bracketed hex codes and [-] are label colour markup.
	/// </summary>
	protected const string ENOUGH_CHIPS = "Bạn có [A70C00]{0} Sao[-] trong tài khoản\r\n(gồm [A70C00]{1} Vcoin[-] và [A70C00]{2} Sao[-])\r\n\r\nBạn có thể đổi [A70C00]{3} Sao[-] sang [A70C00]{4} Vcoin[-].\r\nBạn có muốn đổi không?";

	protected const string NOT_ENOUGH_CHIPS = "Bạn có [A70C00]{0} Sao[-] trong tài khoản\r\n(gồm [A70C00]{1} Vcoin[-] và [A70C00]{2} Sao[-])\r\n\r\nBạn không có đủ số Sao để đổi sang Vcoin.\r\n([A70C00]1000 Sao[-] = [A70C00]1 Vcoin[-])";

	[RequiredField]
	[CheckForComponent(typeof(UILabel))]
	public FsmGameObject messageText;

	[RequiredField]
	[CheckForComponent(typeof(UIImageButton))]
	public FsmGameObject exchangeButton;

	public override void OnEnter()
	{
		messageText.Value.SetActive(false);
		exchangeButton.Value.SetActive(false);
		// Must be set before base.OnEnter, because the base call runs with whatever path this
		// field holds.
		service = "PrepareTransferChips4/" + gameState.userInfo.token;
		base.OnEnter();
	}

	protected override void ProcessErrorResult(int code, string message)
	{
		base.Owner.SetActive(false);
		base.ProcessErrorResult(code, message);
	}

	protected override void ProcessIOError(string error)
	{
		base.Owner.SetActive(false);
		base.ProcessIOError(error);
	}

	protected override void ProcessSuccessResult(IDictionary result)
	{
		string text = result["trnChips"].ToString();
		// A trnChips of "0" means nothing can be exchanged; the test compares the string form, so
		// only an exact "0" picks this branch.
		if (text.Equals("0"))
		{
			messageText.Value.GetComponent<UILabel>().text = string.Format(NOT_ENOUGH_CHIPS, result["total"].ToString(), result["coins"].ToString(), result["chips"].ToString());
			messageText.Value.SetActive(true);
			exchangeButton.Value.SetActive(false);
		}
		else
		{
			messageText.Value.GetComponent<UILabel>().text = string.Format(ENOUGH_CHIPS, result["total"].ToString(), result["coins"].ToString(), result["chips"].ToString(), result["trnChips"].ToString(), result["rcvCoins"].ToString());
			messageText.Value.SetActive(true);
			exchangeButton.Value.SetActive(true);
		}
		Finish();
	}
}
