/*
 * Abstract base for web-service actions. A subclass sets service to a path, then calls OnEnter,
 * which opens a WWW request to the host chosen by wsType. OnUpdate polls every frame until the
 * request is done, passes the outcome to exactly one overridable handler and finishes the action.
 * By default, errors show a notification, and empty or successful replies do nothing.
 */
using HutongGames.PlayMaker;
using Procurios.Public;
using System.Collections;
using UnityEngine;

public abstract class WSBase : ActionBase {
    public const string wsVQS = "https://www.gameservice.example:8998/SKVTCService.svc/";
    public const string wsTQS = "https://gameservice.example:8998/TQSService.svc/";
    public const string wsTDK = "https://gameservice.example:8998/TDKService.svc/";
    public const string wsTNS = "https://gameservice.example:8998/TNSService.svc/";
    public enum WSType {
        VQS,
        TQ,
        TDK,
        THAPNHI
    }
    /// <summary>
    /// The relative path and arguments added after the base address. It must be set before
    /// base.OnEnter runs.
    /// </summary>
    protected string service;
    protected WWW web;
    public WSType wsType;
    protected WSBase() {
    }
    public override void Awake() {
        base.Awake();
        // Starting from null lets the first OnEnter skip disposing.
        web = null;
    }
    public override void OnEnter() {
        base.OnEnter();
        // A request left over from an earlier entry is disposed before a new one replaces it.
        if (web != null) web.Dispose();
        switch (wsType)
        {
            case WSType.VQS:
                // A random number is appended as the query string, so each request URL differs,
                // e.g. ending in "?0.4321".
                web = new WWW(wsVQS + service + "?" + UnityEngine.Random.value.ToString());
                break;
            case WSType.THAPNHI:
                web = new WWW(wsTNS + service + "?" + UnityEngine.Random.value.ToString());
                break;
            case WSType.TQ:
                web = new WWW(wsTQS + service + "?" + UnityEngine.Random.value.ToString());
                break;
            case WSType.TDK:
                web = new WWW(wsTDK + service + "?" + UnityEngine.Random.value.ToString());
                break;
            // Any unlisted type falls back to the VQS address.
            default:
                web = new WWW(wsVQS + service + "?" + UnityEngine.Random.value.ToString());
                break;
        }
    }
    public override void OnUpdate() {
        base.OnUpdate();
        // Until the request is done, nothing happens; the action stays active and is polled again
        // next frame.
        if (web != null && web.isDone) {
            if (web.error != null) {
                ProcessIOError(web.error);
            } else if (web.text.Equals(string.Empty)) {
                ProcessEmptyResult();
            } else {
                var result = JSON.JsonDecode(web.text);
                // A JSON object must carry a status object with a numeric code. A negative code
                // goes to ProcessErrorResult with the status message; any other code goes to the
                // dictionary handler. Non-object replies such as a bare number go to the object
                // overload.
                if (result is IDictionary) {
                    var status = (((IDictionary)result)["status"]) as IDictionary;
                    var code = int.Parse(status["code"].ToString());
                    if (code < 0) {
                        ProcessErrorResult(code, status["message"].ToString());
                    } else {
                        ProcessSuccessResult(result as IDictionary);
                    }
                } else {
                    ProcessSuccessResult(result);
                }
            }
            Finish();
        }
    }
    protected virtual void ProcessIOError(string error) {
        MessageBox.ShowNotification(error);
    }
    protected virtual void ProcessErrorResult(int code, string message) {
        MessageBox.ShowNotification(message);
    }
    protected virtual void ProcessEmptyResult() {
    }
    protected virtual void ProcessSuccessResult(IDictionary result) {
    }
    protected virtual void ProcessSuccessResult(object result) {
    }
}
