/*
 * Resets the slot screen on entry. It clears the gold digging flag and the selected bet lines, and
 * shows the free spin counter when free spins remain. It also zeroes the win label, re-enables the
 * charge button and its FSM, and hides and disables double down.
 */
using HutongGames.PlayMaker;
using UnityEngine;

/*
 * INGAME INIT SCREEN
 */

public class IngameInitScreen12 : IngameActionBase
{
    [RequiredField]
    public FsmGameObject freeSpinRemain;

    [RequiredField]
    public FsmGameObject winChip;

    [RequiredField]
    public FsmGameObject chargeButton;

    [RequiredField]
    public GameObject doubleDownTextObj;

    [RequiredField]
    public UIButton doubleDown;
    
    public override void OnEnter()
    {
        base.OnEnter();
        DoInitScreen();
        base.Finish();
    }

    protected void DoInitScreen()
    {
        GolddiggingActionBase.isRunning = false;
        // Setting this to null makes the bet lines init build a fresh array.
        BetlinesActionBase.choosedLines = null;

        if(gameState.userInfo.freeSpins  > 0)
            freeSpinRemain.Value.SetActive(true);
        winChip.Value.GetComponent<UILabel>().text = "0";
        chargeButton.Value.GetComponent<UIButton>().isEnabled = true;
        chargeButton.Value.GetComponent<PlayMakerFSM>().enabled = true;
        doubleDownTextObj.SetActive(false);
        doubleDown.isEnabled = false;
    }
}
