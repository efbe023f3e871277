/*
 * Reports an Apple in-app purchase to the AppleIAPCharging service and credits the coins returned.
 * OnEnter splits packNameAndTransId and builds a path from service id, session token, package,
 * transaction id and an MD5 signature over those values, then hands off to base.OnEnter. Success
 * adds the coins, scaled, to both chip totals; each failure path only fires failEvent if set.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System;



public class SDKWSPurchase : SDKWSBase
{
	
	[RequiredField]
	public FsmString packNameAndTransId;
	
	[ActionSection("Xử lý kết quả")]
	public FsmEvent successEvent;
	public FsmEvent failEvent;
	
	
	// Code that runs on entering the state.
	public override void OnEnter()
	{
		// Expects "pack*trans", e.g. "gold100*987" gives pack "gold100" and transaction "987".
		// Without a '*', split[1] throws IndexOutOfRangeException; parts after a second '*' are
		// ignored.
		string[] split = packNameAndTransId.Value.Split('*');
		string packName = split[0];
		string transId = split[1];
		
		// Only the hash of this string goes into the path; the secret text itself is never sent.
		string data = "serviceId=" + gameState.serviceId + "&sessionId=" + gameState.userInfo.token + "&package=" + packName + "&transRef=" + transId + "&secret=YOUR_IAP_SECRET";
		service = "AppleIAPCharging/" + gameState.serviceId + "/" + gameState.userInfo.token + "/" + packName + "/" + transId + "/" + SDKWSPurchase.CreateMD5(data);
		base.OnEnter();
	}


	/// <summary>
	/// Returns 32 lowercase hex characters: BitConverter yields "AB-CD-...", the dashes are removed
	/// and the result is lowercased. Non-ASCII characters become '?' before hashing.
	/// </summary>
	public static string CreateMD5(string data)
	{
		MD5 md5 = MD5.Create();
		byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(data);
		byte[] hash = md5.ComputeHash(inputBytes);
		string hashMD5 = BitConverter.ToString(hash).Replace("-", String.Empty).ToLower();
		return hashMD5;
	}
	
	protected override void ProcessIOError(string error)
	{
		if (failEvent != null)
		{
			Fsm.Event(failEvent);
		}
	}
	
	protected override void ProcessErrorResult(int code, string message)
	{
		if (failEvent != null)
		{
			Fsm.Event(failEvent);
		}
	}
	
	protected override void ProcessEmptyResult()
	{
		if (failEvent != null)
		{
			Fsm.Event(failEvent);
		}
	}
	
	/// <summary>
	/// Adds coin × 1000 to both acc1Chips and chips, e.g. coin "50" adds 50000 to each. A missing
	/// or non-numeric coin throws before successEvent.
	/// </summary>
	protected override void ProcessSuccessResult(IDictionary result)
	{
        //store user info
        gameState.userInfo.acc1Chips += int.Parse(result["coin"].ToString())*1000;
        gameState.userInfo.chips += int.Parse(result["coin"].ToString()) * 1000;
        if (successEvent != null)
		{
			Fsm.Event(successEvent);
		}
	}
}
