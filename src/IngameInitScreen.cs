/*
 * Resets the in-game HUD and some shared static flags to a start-of-session state. It clears the
 * golddigging flag and the chosen bet lines, and shows the free-spin counter when free spins
 * remain. It zeroes the win label, picks the coin icon sprite by room, enables the charge button
 * only outside room 0, and disables the double-down controls. OnEnter runs DoInitScreen and then
 * finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class IngameInitScreen : IngameActionBase
{
    [RequiredField]
    public FsmGameObject background;

    [RequiredField]
    public FsmGameObject freeSpinRemain;

    [RequiredField]
    public FsmGameObject winChip;

    [RequiredField]
    public FsmGameObject chargeButton;

    [RequiredField]
    public FsmGameObject chargeButton2;

    [RequiredField]
    public FsmGameObject[] coinIcons;

    [RequiredField]
    public GameObject doubleDownTextObj;

    [RequiredField]
    public UIButton doubleDown;
    [RequiredField]
    public UIButton doubleDownBig;
    public override void OnEnter()
    {
        base.OnEnter();
        DoInitScreen();
        Finish();
    }

    protected void DoInitScreen()
    {
        // IngamePlayWinEffect plays its particles only while this static flag is false.
        GolddiggingActionBase.isRunning = false;
        BetlinesActionBase.choosedLines = null;

        // The counter is only switched on here and is never switched off.
        if (gameState.userInfo.freeSpins > 0)
        {
            freeSpinRemain.Value.SetActive(true);
        }

        winChip.Value.GetComponent<UILabel>().text = "0";

        // Every coin icon gets the same sprite name: "icon-sao" in any room except 0, and
        // "icon-coin" in room 0.
        string coinIconName = "icon-" + (gameState.roomId != 0 ? "sao" : "coin");
        foreach (FsmGameObject coinIcon in coinIcons)
        {
            coinIcon.Value.GetComponent<UISprite>().spriteName = coinIconName;
        }

        // Both the UIButton and the PlayMakerFSM are toggled, so in room 0 the button neither
        // looks clickable nor drives its FSM.
        if (gameState.roomId == 0)
        {
            chargeButton.Value.GetComponent<UIButton>().isEnabled = false;
            chargeButton.Value.GetComponent<PlayMakerFSM>().enabled = false;
        }
        else
        {
            chargeButton.Value.GetComponent<UIButton>().isEnabled = true;
            chargeButton.Value.GetComponent<PlayMakerFSM>().enabled = true;
        }
        
        doubleDownTextObj.SetActive(false);
        doubleDown.isEnabled = false;
        doubleDownBig.isEnabled = false;
    }
}
