/*
 * Fills the account screen labels from user info. An empty display name falls back to the account
 * name, and an empty email or phone shows a placeholder instead.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System.Xml.Serialization;
using System.Security.Cryptography;

[ActionCategory("SDK")]
public class SDKAccountInitScreen : ActionBase
{
	[RequiredField]
	public UILabel lbAccount;
	
	[RequiredField]
	public UILabel lbDisplayName;
	
	[RequiredField]
	public UILabel lbEmail;
	
	[RequiredField]
	public UILabel lbPhone;
	
    public override void OnEnter()
    {
		base.OnEnter();
		
		lbAccount.text = gameState.userInfo.accountName;
		lbDisplayName.text = (gameState.userInfo.displayName == string.Empty ? gameState.userInfo.accountName : gameState.userInfo.displayName);
		lbEmail.text = (gameState.userInfo.email == string.Empty ? "(chưa có)" : gameState.userInfo.email);
		lbPhone.text = (gameState.userInfo.phone == string.Empty ? "(chưa có)" : gameState.userInfo.phone);
		
		Finish();
	}
}
