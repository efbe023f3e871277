/*
 * Writes the unread message count from WSCheckNewUserMessages into a label.
 */
using HutongGames.PlayMaker;

public class SettingsUpdateNewMessages : FsmStateAction {
    [RequiredField]
    [CheckForComponent(typeof(UILabel))]
    public FsmGameObject newMessageLabel;

    public override void OnEnter() {
        base.OnEnter();
        // Zero shows an empty label and 100 or more shows "99*". Any other count shows its digits,
        // e.g. 7 shows "7".
        newMessageLabel.Value.GetComponent<UILabel>().text = WSCheckNewUserMessages.newMessages == 0 ?
            string.Empty : WSCheckNewUserMessages.newMessages >= 100 ? "99*" : WSCheckNewUserMessages.newMessages.ToString();
        Finish();
    }
}
