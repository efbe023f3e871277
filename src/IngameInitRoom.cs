/*
 * Sets up the reel area for the current room. It first caches the PlayMaker FSM of each of the
 * first 15 slot objects into the inherited hilightSlotFsms array. It then loads the room's
 * background texture from Resources. Finally it points the sprites of every slot under children
 * "1" to "5" at the room's atlas.
 */
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Init slot cells according to roomID
/// </summary>
public class IngameInitRoom : IngameHilightBase
{
    [RequiredField]
    public FsmGameObject[] slots;

    [RequiredField]
    public FsmGameObject[] roomAtlases;

    [RequiredField]
    public FsmGameObject slotsBackground;

    public override void OnEnter()
    {
        base.OnEnter();

        // The array is created only on the first entry and refilled on later ones, so slots must
        // hold at least 15 entries or the loop throws.
        if (hilightSlotFsms == null)
        {
            hilightSlotFsms = new Fsm[15];
        }
        for (int i = 0; i < 15; i++)
        {
            hilightSlotFsms[i] = slots[i].Value.GetComponent<PlayMakerFSM>().Fsm;
        }

        // Room 0 borrows room 2's background, so roomId 0 loads "2-bg" and roomId 3 loads "3-bg".
        int roomId = gameState.roomId != 0 ? gameState.roomId : 2;

        Object roomBackgroundPrefab = Resources.Load((roomId) + "-bg");
        slotsBackground.Value.GetComponent<UITexture>().mainTexture = roomBackgroundPrefab as Texture;

        // change atlases
        UIAtlas roomAtlas = roomAtlases[gameState.roomId].Value.GetComponent<UIAtlas>();
        Transform t = Owner.transform;
        Transform slot, hilightObj;
        for (int i = 1; i <= 5; i++)
        {
            for (int j = 0; j <= 3; j++)
            {
                slot = t.Find(i + "/Slot " + j);
                slot.GetComponent<UISprite>().atlas = roomAtlas;
                slot.Find("icon").GetComponent<UISprite>().atlas = roomAtlas;

                // The highlight background is optional on each slot, but the slot itself and its
                // "icon" child must exist.
                hilightObj = slot.Find("bg-hilight");
                if (hilightObj != null)
                {
                    hilightObj.GetComponent<UISprite>().atlas = roomAtlas;
                }
            }
        }


        Finish();
    }
}
