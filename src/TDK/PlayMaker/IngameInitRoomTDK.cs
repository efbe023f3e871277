/*
 * Sets up a slot room's reels. It stores the 15 slot state machines in the shared static array,
 * then picks one of four themes from the room id and applies its background texture and sprite
 * atlas to every reel cell.
 */
namespace TDK.PlayMaker {
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameInitRoomTDK : IngameHilightBase {
  [RequiredField]
  public FsmGameObject[] slots;
  [RequiredField]
  public FsmGameObject[] roomAtlases;
  [RequiredField]
  public FsmGameObject slotsBackground;

  public override void OnEnter() {
    base.OnEnter();

    if (IngameHilightBase.hilightSlotFsms == null) {
      IngameHilightBase.hilightSlotFsms = new Fsm[15];
    }
    for (int i = 0; i < 15; i++) {
      IngameHilightBase.hilightSlotFsms[i] = slots[i].Value.GetComponent<PlayMakerFSM>().Fsm;
    }

    // Rooms 4 to 6 map to themes 1 to 3, and rooms 7 to 10 map to 0 to 3. Any other id keeps theme
    // 0, which loads tdk0 and uses roomAtlases[0].
    int roomIndex = 0;
    switch (gameState.roomId) {
    case 4: roomIndex = 1; break;
    case 5: roomIndex = 2; break;
    case 6: roomIndex = 3; break;

    case 7: roomIndex = 0; break;
    case 8: roomIndex = 1; break;
    case 9: roomIndex = 2; break;
    case 10: roomIndex = 3; break;
    }

    Object obj = Resources.Load("tdk" + roomIndex);
    slotsBackground.Value.GetComponent<UITexture>().mainTexture = obj as Texture;

    UIAtlas atlasAssigned = roomAtlases[roomIndex].Value.GetComponent<UIAtlas>();
    Transform tf = Owner.transform;
    // Visits reels 1 to 5, each with cells 0 to 3, by child path such as 2/Slot 3. The highlight
    // child is optional.
    for (int i = 1; i <= 5; i++) {
      for (int j = 0; j <= 3; j++) {
        Transform slot = tf.Find(i + "/Slot " + j);
        slot.GetComponent<UISprite>().atlas = atlasAssigned;
        slot.Find("icon").GetComponent<UISprite>().atlas = atlasAssigned;
        Transform hilight = slot.Find("bg-hilight");
        if (hilight != null) {
          hilight.GetComponent<UISprite>().atlas = atlasAssigned;
        }
      }
    }
    Finish();
  }
}

}
