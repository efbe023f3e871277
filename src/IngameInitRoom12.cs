/*
 * Caches the PlayMaker FSM of each of the 15 slot objects in hilightSlotFsms. The highlight
 * actions use these to send slot events to the indices in a pay line's matched list.
 */
using HutongGames.PlayMaker;
using UnityEngine;

/*
 * INIT ROOM
 */

public class IngameInitRoom12 : IngameHilightBase
{
    [RequiredField]
    public FsmGameObject[] slots;

    public override void OnEnter()
    {
        base.OnEnter();

        if(hilightSlotFsms == null)
            hilightSlotFsms = new Fsm[15];

        // slots must hold at least 15 entries, each with a PlayMakerFSM component.
        for (int i = 0; i < 15; i++)
        {
            hilightSlotFsms[i] = slots[i].Value.GetComponent<PlayMakerFSM>().Fsm;
        }

        int roomId = 0;
        if (gameState.roomId == 4)
            roomId = 1;
        else if (gameState.roomId == 5)
            roomId = 2;
        else if (gameState.roomId == 6)
            roomId = 3;

        base.Finish();
    }
}
