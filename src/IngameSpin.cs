/*
 * Lets a spin start only if the user's chips cover the room bet times the number of bet lines. If
 * they don't, a notification is shown instead of sending eventName.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameSpin : ActionBase
{
    [RequiredField]
    public FsmEventTarget eventTarget;
    
    [RequiredField]
    public FsmEvent eventName;

    public override void OnEnter()
    {
        base.OnEnter();

        // For example, a bet of 100 on 20 lines needs at least 2000 chips, and exactly 2000 is
        // enough.
        if (gameState.userInfo.chips < gameState.roomInfo[gameState.roomId].bet * gameState.betLines.Count)
        {
            MessageBox.ShowNotification("Bạn không có đủ sao để quay. Hãy nạp thêm sao để chơi game.");
        }
        else
        {
            Fsm.Event(eventTarget, eventName);
        }
        
        Finish();
    }
}
