/*
 * Fills the free-spin summary with the inherited freeSpinDone count and the earned chips formatted
 * by GameState.FormatLong. Under auto spin it also fires autoCloseEvent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class IngameUpdateFreespinResult : ActionBase
{
    [CheckForComponent(typeof(UILabel))]
    [RequiredField]
    public FsmGameObject freeCountText;

    [CheckForComponent(typeof(UILabel))]
    [RequiredField]
    public FsmGameObject freeEarnedText;

    [RequiredField]
    public FsmEvent autoCloseEvent;

    public override void OnEnter()
    {
        base.OnEnter();

        freeCountText.Value.GetComponent<UILabel>().text = freeSpinDone.ToString();
        freeEarnedText.Value.GetComponent<UILabel>().text = GameState.FormatLong(freeSpinEarned);

        if (gameState.isAutoSpin)
        {
            // The event is sent before Finish so the summary can close itself without user input.
            Fsm.Event(autoCloseEvent);
        }

        Finish();
    }
}
