/*
 * Refreshes the settings screen from the game state: the account label, the login button text, the
 * colour and enabled state of account-only entries, the inbox and its unread count, chat
 * visibility by room, and the sound icon from the saved preference. Logged-in and logged-out
 * states set the same controls to opposite values.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SettingsInitScreen : ActionBase {
    [RequiredField]
    public FsmGameObject accountName;
    [RequiredField]
    public FsmGameObject login;
    [RequiredField]
    public FsmGameObject transferHistory;
    [RequiredField]
    public FsmGameObject exchangeCoin;
    [RequiredField]
    public FsmGameObject tradeHistory;
    /// <summary>
    /// inbox and inboxIndicator are optional. When inbox holds no object, the whole inbox block is
    /// skipped and inboxIndicator is not touched.
    /// </summary>
    public FsmGameObject inbox;
    public FsmGameObject inboxIndicator;
    [RequiredField]
    public FsmGameObject sellCoin;
    [RequiredField]
    public FsmGameObject soundIcon;
    [RequiredField]
    public FsmGameObject chat;

    public override void OnEnter() {
        base.OnEnter();

        // When logged in, each account-only entry gets a white label and an enabled button. When
        // logged out, each gets a grey label (0.7 on every channel) and a disabled button, so none
        // can be used.
        if (gameState.isLoggedIn) {
            accountName.Value.GetComponent<UILabel>().text = gameState.userInfo.displayName;
            login.Value.GetComponent<UILabel>().text = "Đăng xuất";

            transferHistory.Value.GetComponent<UILabel>().color = Color.white;
            transferHistory.Value.GetComponent<UIButton>().isEnabled = true;

            exchangeCoin.Value.GetComponent<UILabel>().color = Color.white;
            exchangeCoin.Value.GetComponent<UIButton>().isEnabled = true;

            tradeHistory.Value.GetComponent<UILabel>().color = Color.white;
            tradeHistory.Value.GetComponent<UIButton>().isEnabled = true;

            if (inbox.Value != null) {
                inbox.Value.GetComponent<UILabel>().color = Color.white;
                inbox.Value.GetComponent<UIButton>().isEnabled = true;
                // The indicator shows only for a count above 0. Counts of 100 or more are
                // displayed as "99*", e.g. 150 shows "99*" while 42 shows "42".
                inboxIndicator.Value.SetActive(WSCheckNewUserMessages.newMessages > 0);
                inboxIndicator.Value.GetComponent<UILabel>().text = WSCheckNewUserMessages.newMessages >= 100 ? "99*" : WSCheckNewUserMessages.newMessages.ToString();
            }

            sellCoin.Value.GetComponent<UILabel>().color = Color.white;
            sellCoin.Value.GetComponent<UIButton>().isEnabled = true;

        } else {
            accountName.Value.GetComponent<UILabel>().text = "TÀI KHOẢN";
            login.Value.GetComponent<UILabel>().text = "Đăng nhập";

            transferHistory.Value.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
            transferHistory.Value.GetComponent<UIButton>().isEnabled = false;

            exchangeCoin.Value.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
            exchangeCoin.Value.GetComponent<UIButton>().isEnabled = false;

            tradeHistory.Value.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
            tradeHistory.Value.GetComponent<UIButton>().isEnabled = false;

            if (inbox.Value != null) {
                inbox.Value.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
                inbox.Value.GetComponent<UIButton>().isEnabled = false;
                inboxIndicator.Value.SetActive(false);
            }

            sellCoin.Value.GetComponent<UILabel>().color = new Color(0.7f, 0.7f, 0.7f);
            sellCoin.Value.GetComponent<UIButton>().isEnabled = false;
        }

        // A roomId of -1 hides chat; any other value, including 0, shows it.
        if (gameState.roomId == -1) {
            chat.Value.SetActive(false);
        } else {
            chat.Value.SetActive(true);
        }

        // A missing sound preference defaults to 1, so the icon reads sound-on until toggled.
        // SettingsToggleSound writes the same key.
        soundIcon.Value.GetComponent<UISprite>().spriteName = PlayerPrefs.GetInt("settings/sound", 1) == 1 ? "sound-on" : "sound-off";

        Finish();
    }
}
