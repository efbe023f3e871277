/*
 * Validates the bank award form and, if it passes, builds the slash-separated RequestBankAward
 * service path from the service id, the user token, the chosen amount and six escaped inputs
 * before handing over to the base web-service action. A failed check shows its message and throws,
 * and the catch turns any exception into failEvent plus Finish. The result overrides send IO
 * errors, error codes and empty results to failEvent, and send a success to successEvent with a
 * summary notification.
 */
using System;
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;

public class SDKWSAwardRequestBank : SDKWSBase
{
	[CheckForComponent( typeof( UIInput ) )]
    [RequiredField]
	public FsmGameObject phoneNumberInput;
	
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject bankNameInput;
	
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject accountNumberInput;
	
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject accountNameInput;
	
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject bankBranchInput;
	
	[CheckForComponent( typeof( UIInput ) )]
	[RequiredField]
	public FsmGameObject bankProvinceInput;

	[CheckForComponent( typeof( UILabel ))]
	[RequiredField]
	public FsmGameObject errorLabel;
	
	[RequiredField]
	public FsmEvent successEvent;
	
    [RequiredField]
    public FsmEvent failEvent;
	
	public override void OnEnter()
	{
		try
		{
			int awardMoney = Fsm.EventData.IntData;
			
			// The reset card screen action sets IntData to 0 on entry, so zero means no amount has
			// been picked since then.
			if( awardMoney == 0 )
			{
				errorLabel.Value.GetComponent< UILabel >().text = "Bạn chưa chọn mức đổi thưởng";
				errorLabel.Value.SetActive( true );
				throw new UnityException();
			}
		
			// Inputs are checked in this order, and the first empty one stops the rest, so only
			// its message is shown.
			string phoneNumber = CheckAndGetInput( phoneNumberInput, "Bạn chưa nhập số điện thoại liên lạc" );
			string bankName = CheckAndGetInput( bankNameInput, "Bạn chưa nhập tên ngân hàng" );
			string accountNumber = CheckAndGetInput( accountNumberInput, "Bạn chưa nhập số tài khoản nhận thưởng" );
			string accountName = CheckAndGetInput( accountNameInput, "Bạn chưa nhập tên chủ tài khoản nhận thưởng" );
			string bankBranch = CheckAndGetInput( bankBranchInput, "Bạn chưa nhập tên chi nhánh mở tài khoản" );
			string bankProvince = CheckAndGetInput( bankProvinceInput, "Bạn chưa nhập tỉnh thành của chi nhánh" );
			
			errorLabel.Value.SetActive( false );
			
			// Each field is percent-escaped so that a slash or space cannot break the path; for
			// example "A B" becomes "A%20B".
			service = "RequestBankAward/" + gameState.serviceId + "/" + gameState.userInfo.token + "/" + awardMoney + "/" +
						Uri.EscapeDataString( phoneNumber ) + "/" +
						Uri.EscapeDataString( bankName ) + "/" +
						Uri.EscapeDataString( accountNumber ) + "/" +
						Uri.EscapeDataString( accountName ) + "/" +
						Uri.EscapeDataString( bankBranch ) + "/" +
						Uri.EscapeDataString( bankProvince );
			
			// service is assigned before this call so the base sees the finished path. Any
			// exception thrown inside the call is also caught below.
			base.OnEnter();
		}
		
		catch
		{
			Fsm.Event( failEvent );
			Finish();
		}
	}
	
	protected string CheckAndGetInput( FsmGameObject input, string message )
	{
		string str = input.Value.GetComponent< UIInput >().value;
		
		// Only an exactly empty value fails; whitespace passes the check.
		if( str.Equals( string.Empty ) )
		{
			errorLabel.Value.GetComponent< UILabel >().text = message;
			errorLabel.Value.SetActive( true );
			throw new UnityException();
		}
		
		return str;
	}
	
	protected override void ProcessIOError( string error )
	{
		SDKMessageBox.ShowNotification( error );
		Fsm.Event( failEvent );
	}
	
	protected override void ProcessErrorResult( int code, string message )
	{
		SDKMessageBox.ShowNotification( message );
		Fsm.Event( failEvent );
	}
	
	protected override void ProcessEmptyResult()
	{
		Fsm.Event( failEvent );
	}
	
	protected override void ProcessSuccessResult( IDictionary result )
	{
		Fsm.Event( successEvent );
		
		string message = "Yêu cầu #{0} đổi thưởng qua ngân hàng:\r\n" +
						"Mức đổi thưởng: {1} VNĐ\r\n" +
						"Sao đổi thưởng: {2} SAO\r\n\r\n" +
						"Chúng tôi sẽ duyệt và trả lời yêu cầu đổi thưởng của bạn trong thời gian sớm nhất!";
		message = string.Format(
			message,
			result[ "requestId" ].ToString(),
			GameState.FormatLong( long.Parse( result[ "money" ].ToString() ) ),
			GameState.FormatLong( long.Parse( result[ "deposit" ].ToString() ) ) );

		// These are the chips left after the deposit, passed to the analytics call; for example
		// 500000 chips with a deposit of 200000 gives 300000.
		long cash = gameState.userInfo.chips - long.Parse(result["deposit"].ToString());

		DeltaDNAManager.PlayerSell(DeltaDNAManager.ChargeType.BANK,
			int.Parse(result["deposit"].ToString()),
			int.Parse(result["money"].ToString()),
			cash);

		SDKMessageBox.ShowNotification( message, Owner.GetComponent< PlayMakerFSM >().Fsm );
	}
}
