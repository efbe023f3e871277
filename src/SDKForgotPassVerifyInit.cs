/*
 * Fills the forgot-password screen with the account name, the registered phone and the SMS syntax,
 * using NGUI [c][000000] markup to show those parts in black.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Procurios.Public;
using NativeToolbox;

public class SDKForgotPassVerifyInit : ActionBase 
{
    [RequiredField]
	public UILabel labelName;

    [RequiredField]
	public UILabel labelPhone;

    public override void OnEnter()
    {
		labelName.text = "Chúng tôi sẽ giúp bạn khôi phục mật khẩu cho tài khoản " + "[c][000000]" + gameState.userInfo.accountName;
		labelPhone.text = "Sử dụng số điện thoại " + "[c][000000]" + gameState.userInfo.phone + "[-][/c] bạn đã đăng ký để soạn tin nhắn SMS theo cú pháp " + "[c][000000]VQS OTP gửi 8088";
    }
}
