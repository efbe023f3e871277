/*
 * Shows the jackpot for the room given by roomId rather than the current room. When that room has
 * a winner name, lbName is rebuilt with the name and the formatted amount. Otherwise the name
 * panel is hidden. The label is cached on the first entry as in IngameUpdateJackpotInfo.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameUpdateJackpotInfo2 : ActionBase
{
    [RequiredField]
    public FsmOwnerDefault jackpot;

    protected UILabelIncrement jackpotLabel;

    [RequiredField]
    public FsmInt roomId;
    [RequiredField]
    public GameObject objName;
    [RequiredField]
    public Animator anim;
    [RequiredField]
    public UILabel lbName;

    public override void OnEnter()
    {
        base.OnEnter();

        if (jackpotLabel == null)
        {
            jackpotLabel = Fsm.GetOwnerDefaultTarget(jackpot).GetComponent<UILabelIncrement>();
        }

        jackpotLabel.TweenValue(gameState.roomInfo[roomId.Value].jackpot);
        if (gameState.roomInfo[roomId.Value].nameWinjackpot != string.Empty)
        {
            lbName.text = "Chúc mừng [b]" + gameState.roomInfo[roomId.Value].nameWinjackpot 
                + "[/b]\nthắng hũ [b]" + GameState.FormatLong(gameState.roomInfo[roomId.Value].chipWinjackpot) + "[/b]";
            // The animations play only on a change of visibility, judged by objName.activeSelf, so
            // repeated updates don't restart them.
            if (!objName.activeSelf)
                anim.Play("showJackpot");
        }
        else if (objName.activeSelf)
        {
            anim.Play("hideJackpot");
        }
        Finish();
    }
}
