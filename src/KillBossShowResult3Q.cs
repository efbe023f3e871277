/*
 * Handles one free spin of the boss bonus. It reads the result code at dataIdx from the bonus
 * data, then updates the multiplier, boss HP and winnings. It fires the matching effect and UI
 * events, and then continues or finishes depending on remainingTimes. Its dataIdx stepping has to
 * match how KillBossSpinInit3Q walks the same data when it builds the spin slots.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("KillBoss3Q_Actions")]
public class KillBossShowResult3Q : KillBossActionBase
{
    [RequiredField, CheckForComponent(typeof(UILabel))]
    public FsmGameObject times;

    [CheckForComponent(typeof(UILabel)), RequiredField]
    public FsmGameObject multiplier;

    public UILabelIncrement lbPrize1;
    public UILabelIncrement lbPrize2;
    public UILabelIncrement lbPrize3;
    public UILabelIncrement lbPrize4;
    public UILabel        lbWinChip;
    public UILabel        lbSubHP;

    public FsmEvent finishEvent;
    public FsmEvent continueEvent;

    [RequiredField]
    public FsmEventTarget updateMoneyTarget;

    [RequiredField]
    public FsmEvent updateMoneyEvent;

    [RequiredField]
    public FsmEventTarget attackBossTarget;

    [RequiredField]
    public FsmEvent attackBossEvent;

    [RequiredField]
    public FsmEventTarget addMultiTarget;

    [RequiredField]
    public FsmEvent addMultiEvent;

    [RequiredField]
    public FsmEventTarget winchipTarget;

    [RequiredField]
    public FsmEvent winchipEvent;

    [RequiredField]
    public FsmEventTarget subHPTarget;

    [RequiredField]
    public FsmEvent subHPEvent;

    [RequiredField]
    public FsmEventTarget effectTarget;

    [RequiredField]
    public FsmEvent tenEffectEvent;

    [RequiredField]
    public FsmEvent thuongEffectEvent;

    [RequiredField]
    public FsmEvent daoEffectEvent;

    [RequiredField]
    public FsmEvent randomEffectEvent;


    protected int toValue;
    protected int digValue;

    protected int _dataIdx;
    protected int _remainingTimes;

    protected int _multiplier;

    public override void OnEnter()
    {
        base.OnEnter();

        timesText      = times.Value.GetComponent<UILabel>();
        multiplierText = multiplier.Value.GetComponent<UILabel>();

        // The bet of the current room is the base that every payout in this spin is multiplied by.
        var bet = gameState.roomInfo[gameState.roomId].bet;


        // Each data element is turned into an int through its string form, so the element's text
        // has to be a plain number.
        var result = int.Parse(gameState.spinResult.bonusGameInfo.data[dataIdx].ToString());

        int earntcoin; // the coin above the pig

        switch (result)
        {
            case 1:
                // A code of 1 raises the multiplier and grants one extra spin. It takes up a
                // single data element and pays nothing.
                gameState.spinResult.bonusGameInfo.multiplier += 1;
                dataIdx += 1;
                remainingTimes += 1;
                break;
            case 4:
                // A code of 4 costs the boss one HP and pays bet*4*multiplier. With bet 100 and
                // multiplier 2, that is 800.
                currentHp--;
                lbSubHP.text = "-1";
                winchip   = bet * 4 * gameState.spinResult.bonusGameInfo.multiplier;
                totalWinChip += winchip;
                dataIdx += 1;
                Fsm.Event(effectTarget, randomEffectEvent);
                break;

            case 2:
                // A code of 2 uses two elements. The second element is the coin value (10, 15 or
                // 20), and it also sets how much HP is lost and which effect plays.
                earntcoin = int.Parse(gameState.spinResult.bonusGameInfo.data[dataIdx + 1].ToString()); // + 1 because the first index is 2 and next index is the coin above the pig
                // Example: bet 100, multiplier 2 and coin 15 give winchip 3000, an HP loss of 3
                // and dataIdx moving forward by 2.
                winchip   = bet * earntcoin * gameState.spinResult.bonusGameInfo.multiplier;
                totalWinChip += winchip;
                switch (earntcoin)
                {
                    case 10:
                        Fsm.Event(effectTarget, daoEffectEvent);
                        currentHp -= 2;
                        lbSubHP.text = "-2";
                        break; // DAO

                    case 15:
                        Fsm.Event(effectTarget, tenEffectEvent);
                        currentHp -= 3;
                        lbSubHP.text = "-3";
                        break; // TEN

                    case 20:
                        Fsm.Event(effectTarget, thuongEffectEvent);
                        currentHp -= 4;
                        lbSubHP.text = "-4";
                        break; // THUONG
                }

                dataIdx += 2; // 2 for 2 symbol (2 & earn coin)
                break;
        }

        // The multiplier label and the prize ladder below are refreshed on every spin, so a code
        // of 1 shows up at once in all four prize values.
        multiplierText.text = "X" + gameState.spinResult.bonusGameInfo.multiplier;

        // The four prize labels tween to the payouts for coins 20, 15 and 10 and for code 4, all
        // at the current multiplier.
        lbPrize1.TweenValue(gameState.spinResult.bonusGameInfo.multiplier * bet * 20);
        lbPrize2.TweenValue(gameState.spinResult.bonusGameInfo.multiplier * bet * 15);
        lbPrize3.TweenValue(gameState.spinResult.bonusGameInfo.multiplier * bet * 10);
        lbPrize4.TweenValue(gameState.spinResult.bonusGameInfo.multiplier * bet * 4);

        timesText.text = remainingTimes.ToString();
        // Payout spins add to chipsBonus and fire the attack, win, money and HP events in this
        // order. A multiplier spin clears the win label and only plays the add-multiplier event.
        if (result != 1)
        {
            gameState.userInfo.chipsBonus += winchip;
            lbWinChip.text = "+" + GameState.FormatLong(winchip);
            Fsm.Event(attackBossTarget, attackBossEvent);
            Fsm.Event(winchipTarget, winchipEvent);
            Fsm.Event(updateMoneyTarget, updateMoneyEvent);
            Fsm.Event(subHPTarget, subHPEvent);
        }
        else
        {
            lbWinChip.text = string.Empty;
            Fsm.Event(addMultiTarget, addMultiEvent);
        }

        // remainingTimes goes down in KillBossUpdateSpinId3Q and goes up on a code of 1, so when
        // this reaches zero the bonus ends.
        if (remainingTimes > 0)
        {
            Fsm.Event(continueEvent);
        }
        else
        {
            Fsm.Event(finishEvent);
        }

        Finish();
    }
}
