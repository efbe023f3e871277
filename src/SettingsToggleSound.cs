/*
 * Flips the saved sound setting between 1 and 0, and updates the icon and the global listener
 * volume to match.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SettingsToggleSound : FsmStateAction {
    [RequiredField]
    public FsmGameObject soundIcon;
    public override void OnEnter() {
        base.OnEnter();
        // One minus the stored value flips it: 1 becomes 0 (muted) and 0 becomes 1. An unset value
        // counts as 1.
        int enabled = 1 - PlayerPrefs.GetInt("settings/sound", 1);
        soundIcon.Value.GetComponent<UISprite>().spriteName = enabled == 1 ? "sound-on" : "sound-off";
        AudioListener.volume = enabled;
        PlayerPrefs.SetInt("settings/sound", enabled);
        Finish();
    }
}
