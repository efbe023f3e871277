/*
 * Refreshes the level panel. Outside room 0 it shows the level text and sizes the progress bar by
 * points earned. When the reward array has more than one entry, it asks for the level-up screen.
 * In room 0 the panel is hidden.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class IngameUpdateLevel : ActionBase
{
    [RequiredField]
    public FsmGameObject levelObject;

    [RequiredField]
    public FsmGameObject levelText;

    [RequiredField]
    public FsmGameObject levelProgress;

    [RequiredField]
    public FsmInt maxProgressValue = 223;

    public override void OnEnter()
    {
        base.OnEnter();
        DoInitScreen();
        Finish();
    }

    protected void DoInitScreen()
    {
        if (gameState.roomId != 0)
        {
            levelObject.Value.SetActive(true);
            levelText.Value.GetComponent<UILabel>().text = "Cấp " + gameState.userInfo.level;
            // The width scales currentPoint/requiredPoint to maxProgressValue: 50 of 200 points
            // with 223 gives 55.75, truncated to 55.
            levelProgress.Value.GetComponent<UISprite>().width = (int)((float)gameState.userInfo.currentPoint * (float)maxProgressValue.Value / gameState.userInfo.requiredPoint);

            if (gameState.userInfo.reward.Length > 1)
            {
                // The string data is set before the broadcast so receivers of "MACHINE / Create
                // Screen" can read which screen to create.
                Fsm.EventData.StringData = "InGame - LevelUp";
                PlayMakerFSM.BroadcastEvent("MACHINE / Create Screen");
            }
        }
        else
        {
            levelObject.Value.SetActive(false);
        }
    }
}
