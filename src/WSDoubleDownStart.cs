/*
 * Opens a double-down session after a spin, and resets the game-state round to 0 on each entry.
 * Room 0 resets the local round counter and succeeds at once. Other rooms stake the spin's win
 * with the server and keep the returned double-down id for WSDoubleDownPlay.
 */
using HutongGames.PlayMaker;
using UnityEngine;

using System.Collections;

public class WSDoubleDownStart : WSBase {
    [RequiredField]
    public FsmEvent successEvent;
    [RequiredField]
    public FsmEvent failEvent;
    public override void OnEnter() {
        gameState.roundDoubleDown = 0;
        if (gameState.roomId == 0)
        {
            PlayerPrefs.SetInt("RoundDD",0);
            Fsm.Event(successEvent);
            Finish();
        }
        else
        {
            // The spin's win becomes the stake before the request, so the play action starts from
            // it.
            gameState.lastWinChip = gameState.spinResult.winChips;
            // The room id is converted before it goes into the path.
            int roomId = GameState.ConvertRoomIdToWS(gameState.roomId);
            service = "DoubleDownStart/" + gameState.userInfo.token + "/" + roomId + "/" + gameState.spinResult.winChips;
            base.OnEnter();
        }
     
    }

    protected override void ProcessIOError(string error) {
        MessageBox.ShowNotification(error);
        Fsm.Event(failEvent);
    }
    protected override void ProcessErrorResult(int code, string message) {
        MessageBox.ShowNotification(message);
        Fsm.Event(failEvent);
    }

    protected override void ProcessSuccessResult(IDictionary result) {
        // successEvent fires even when the reply has no ddId, and the previous id then stays in
        // place.
        if (result != null && result.Contains("ddId")) {
            gameState.doubledownId = result["ddId"].ToString();
        }
        Fsm.Event(successEvent);
    }
}
