/*
 * Puts the HUD into its spinning state. On the first entry it caches the button components. A free
 * spin updates the remaining-count label and the inherited freeSpinDone counter, while a paid spin
 * tweens the money label down by the total bet. It then disables spin, bet and double-down
 * controls, limits auto spin and sets isSpinning.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameStartSpin : ActionBase
{
    [RequiredField]
    [CheckForComponent(typeof(UILabelIncrement))]
    public UILabelIncrement moneyLabel;

    [RequiredField]
    public FsmGameObject spinButton;

    [RequiredField]
    public FsmGameObject DoubleDownText;
    [RequiredField]
    public FsmGameObject DoubleDownButton;
    [RequiredField]
    public FsmGameObject DoubleDownButtonBig;
    [RequiredField]
    public FsmGameObject betLines;
    [RequiredField]
    public FsmGameObject autoSpin;

    [RequiredField]
    public FsmGameObject freeSpinCount;

    [RequiredField]
    public Animator doubleDownAnimator;

    protected UIButton spin;
    protected UIButton bet;
    protected UIButton auto;
    protected UIButton doubledown;
    protected UIButton doubledown2;
    protected GameObject freeCount;
    protected UILabel freeCountText;

    public override void OnEnter()
    {
        base.OnEnter();

        // All cached fields are filled together, so a null spin means none are cached yet.
        if (spin == null)
        {
            freeCount = freeSpinCount.Value;
            freeCountText = freeCount.transform.FindChild("Offset - freespin count/FreeCount Label").GetComponent<UILabel>();

            spin = spinButton.Value.GetComponent<UIButton>();
            doubledown = DoubleDownButton.Value.GetComponent<UIButton>();
            doubledown2 = DoubleDownButtonBig.Value.GetComponent<UIButton>();
            bet = betLines.Value.GetComponent<UIButton>();
            auto = autoSpin.Value.GetComponent<UIButton>();
        }

        if (gameState.userInfo.freeSpins > 0)
        {
            // The label shows the count left after this spin, so freeSpins 3 displays 2.
            freeCountText.text = "QUAY MIỄN PHÍ: " + (gameState.userInfo.freeSpins - 1);
            // The counter object is switched on only for the first free spin of a run, while
            // freeSpinDone grows with each one.
            if (freeSpinDone == 0)
            {
                freeCount.SetActive(true);
            }
            freeSpinDone++;
        }
        else
        {
            // Only the label is tweened here. For example, 5000 chips with bet 100 on 10 lines
            // tweens it to 4000.
            moneyLabel.TweenValue(gameState.userInfo.chips - gameState.roomInfo[gameState.roomId].bet * gameState.betLines.Count);
        }

        spin.isEnabled = false;
        bet.isEnabled = false;
        // This is checked before the buttons are disabled, so the hide animation plays only when
        // the big button was still enabled.
        if (doubledown2.isEnabled)
            doubleDownAnimator.Play("LieuHide");
        DoubleDownText.Value.SetActive(false);
        doubledown.isEnabled = false;
        doubledown2.isEnabled = false;
        // Auto spin stays enabled only during auto spin when no free spins have been counted yet.
        auto.isEnabled = gameState.isAutoSpin && freeSpinDone == 0;
        gameState.isSpinning = true;

        Finish();
    }
}
