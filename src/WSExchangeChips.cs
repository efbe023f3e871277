/*
 * Asks the server to turn the user's chips into coins. Each outcome first hides the exchange
 * screen. Failures then show the base notification, and success shows a message built from the
 * reply's transferred chips and received coins.
 */
using HutongGames.PlayMaker;
using System.Collections;

public class WSExchangeChips : WSBase {
    [RequiredField]
    public FsmGameObject exchangeScreen;
    public override void OnEnter() {
        service = "ChipsToCoins/" + gameState.userInfo.token;
        base.OnEnter();
    }

    protected override void ProcessErrorResult(int code, string message) {
        exchangeScreen.Value.SetActive(false);
        base.ProcessErrorResult(code, message);
    }
    protected override void ProcessIOError(string error) {
        exchangeScreen.Value.SetActive(false);
        base.ProcessIOError(error);
    }
    protected override void ProcessSuccessResult(IDictionary result) {
        exchangeScreen.Value.SetActive(false);
        // The reply must contain trnChips and rcvCoins. The bracketed hex tags colour the two
        // amounts in the label markup.
        var message = string.Format("Bạn đã đổi [A70C00]{0} Sao[-] sang [A70C00]{1} Vcoin[-] thành công!", result["trnChips"].ToString(),
                        result["rcvCoins"].ToString()
                        );
        MessageBox.ShowNotification(message);
    }
}
