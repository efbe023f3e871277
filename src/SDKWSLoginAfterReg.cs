/*
 * Logs in straight after registration through the same Login path as SDKWSLogin, but with no input
 * checks and no overridden result handlers.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSLoginAfterReg : SDKWSBase {
    [CheckForComponent(typeof (UIInput))]
    [RequiredField]
    public FsmGameObject accountNameInput;

    [RequiredField]
    [CheckForComponent(typeof (UIInput))]
    public FsmGameObject passwordInput;

    public override void OnEnter()
    {
        string accountName = accountNameInput.Value.GetComponent<UIInput>().value.Trim();
        string password = passwordInput.Value.GetComponent<UIInput>().value;
        // A null password becomes an empty string first, because Uri.EscapeDataString rejects
        // null.
        service = "Login/" + gameState.serviceId + "/" + gameState.serviceKey + "/" + System.Uri.EscapeDataString(accountName) + "/" + System.Uri.EscapeDataString(password ?? string.Empty);
        base.OnEnter();
    }

}
