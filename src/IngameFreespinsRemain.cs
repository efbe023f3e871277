/*
 * Writes the user's remaining free-spin count into the remainingText label, wrapped in an NGUI
 * colour tag, then finishes.
 */
using HutongGames.PlayMaker;

public class IngameFreespinsRemain : ActionBase {

    [RequiredField]
    public FsmGameObject remainingText;

    public override void OnEnter() {
        base.OnEnter();
        remainingText.Value.GetComponent<UILabel>().text = string.Format("Bạn còn [A70C00]{0}[-] lượt quay miễn phí", gameState.userInfo.freeSpins);
        Finish();
    }

}
