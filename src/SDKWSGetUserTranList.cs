/*
 * Fetches the player's transaction history from GetUserTranList and fills InfiniteList with one
 * TradeItem per entry. The change and balance of each entry are parsed as long and formatted with
 * GameState.FormatLong for display. Both events are optional: the failure handlers and the success
 * path raise them only when they are set.
 */
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine;

public class SDKWSGetUserTranList : SDKWSBase
{
    /// <summary>
    /// A plain component reference, not an FSM variable. It must be assigned for the success path
    /// to work.
    /// </summary>
    public InfiniteListPopulator InfiniteList;

    public FsmEvent successEvent;

    /// <summary>
    /// This event is sent when there is an error or a failure from the server
    /// </summary>
    public FsmEvent failEvent;

    public override void OnEnter()
    {
        service = "GetUserTranList/" + gameState.serviceId + "/" + gameState.userInfo.token;
        base.OnEnter();
    }

    protected override void ProcessIOError(string error)
    {
        if (failEvent != null)
        {
            Fsm.Event(failEvent);
        }
    }

    protected override void ProcessErrorResult(int code, string message)
    {
        if (failEvent != null)
        {
            Fsm.Event(failEvent);
        }
    }

    protected override void ProcessEmptyResult()
    {
        if (failEvent != null)
        {
            Fsm.Event(failEvent);
        }   
    }

    protected override void ProcessSuccessResult(IDictionary result)  
    {
        IList list = result["list"] as IList;
        ArrayList array = new ArrayList();
        // Entries keep the server's order. An empty list still calls Init with no items and raises
        // successEvent.
        foreach (object obj in list)
        {
            IDictionary item = obj as IDictionary;
            // Example: tranId 42 becomes Id #42. The change and balance values must parse as long.
            TradeItem tradeItem = new TradeItem
            {
                Id = "#"+item["tranId"],
                Time = item["time"].ToString(),
                StarArise = GameState.FormatLong(long.Parse(item["change"].ToString())),
                Balance = GameState.FormatLong(long.Parse(item["balance"].ToString())),
                Description = item["desc"].ToString()
            };
            array.Add(tradeItem);
        }

        InfiniteList.Init(array);
        if (successEvent != null)
        {
            Fsm.Event(successEvent);
        }
    }
}
