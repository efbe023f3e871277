/*
 * Requests ResendEmail for the email saved under EmailVerify and finishes at once, ignoring the
 * reply.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

public class SDKWSResendEmailVerify : SDKWSBase
{
	public override void OnEnter()
	{
		service = "ResendEmail/" + Uri.EscapeDataString(PlayerPrefs.GetString("EmailVerify"));
		
		base.OnEnter();
		Finish();	// no need process result
	}
}
