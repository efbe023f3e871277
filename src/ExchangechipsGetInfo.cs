/*
 * WSGetUserInfo variant that hides the exchange screen before passing any error result or I/O
 * error on to the base handling.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class ExchangechipsGetInfo : WSGetUserInfo
{
	[RequiredField]
	public FsmGameObject exchangeScreen;

	protected override void ProcessErrorResult(int code, string message)
	{
		exchangeScreen.Value.SetActive(false);
		base.ProcessErrorResult(code, message);
	}

	protected override void ProcessIOError(string error)
	{
		exchangeScreen.Value.SetActive(false);
		base.ProcessIOError(error);
	}
}
