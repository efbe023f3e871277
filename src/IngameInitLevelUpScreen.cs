/*
 * Fills the level-up screen with the user's level and pending reward text, then clears the reward
 * so it is shown only once.
 */
using HutongGames.PlayMaker;

public class IngameInitLevelUpScreen : ActionBase {

    [RequiredField]
    public FsmGameObject levelText;
    [RequiredField]
    public FsmGameObject rewardText;

    public override void OnEnter() {
        base.OnEnter();

        DoInitScreen();

        Finish();
    }

    protected void DoInitScreen() {
        levelText.Value.GetComponent<UILabel>().text = gameState.userInfo.level.ToString();
        rewardText.Value.GetComponent<UILabel>().text = gameState.userInfo.reward;
        gameState.userInfo.reward = string.Empty;
    }

}
