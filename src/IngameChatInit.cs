/*
 * Locks the chat for users with fewer than 100 chips: it disables the input, drops its label
 * reference, writes a fixed message into the child "Chat Text" label and disables the send button.
 * Users with 100 or more chips are left untouched.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameChatInit : ActionBase {

    [RequiredField]
    [CheckForComponent(typeof(UIInput))]
    public FsmGameObject chatInput;
    [RequiredField]
    [CheckForComponent(typeof(UIButton))]
    public FsmGameObject sendButton;

    public override void OnEnter() {
        base.OnEnter();

        if (gameState.userInfo.chips < 100) {
            chatInput.Value.GetComponent<UIInput>().enabled = false;
            chatInput.Value.GetComponent<UIInput>().label = null;
            chatInput.Value.transform.Find("Chat Text").GetComponent<UILabel>().text = "Bạn không có đủ sao";
            sendButton.Value.GetComponent<UIButton>().isEnabled = false;
        }

        Finish();
    }

}
