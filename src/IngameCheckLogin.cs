/*
 * Gates a step on login. A logged-out user gets a confirmation dialog whose answer goes to the
 * PlayMaker FSM on callbackFsm, while a logged-in user raises loggedInEvent on this FSM.
 */
using HutongGames.PlayMaker;

public class IngameCheckLogin : ActionBase {

    [RequiredField]
    public FsmGameObject callbackFsm;
    [RequiredField]
    public FsmEvent loggedInEvent;

    public override void OnEnter() {
        base.OnEnter();

        if (!gameState.isLoggedIn) {
            MessageBox.ShowConfirmation("Bạn chưa đăng nhập vào game. Đăng nhập bây giờ?", callbackFsm.Value.GetComponent<PlayMakerFSM>().Fsm);
        } else {
            Fsm.Event(loggedInEvent);
        }

        Finish();
    }

}
