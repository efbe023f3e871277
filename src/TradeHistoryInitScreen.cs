/*
 * Fills the trade-history infinite list with 5000 generated TradeItem rows, then finishes.
 */
using UnityEngine;
using System.Collections;

public class TradeHistoryInitScreen : ActionBase {
    public UIPanel TradePanel;
    public InfiniteListPopulator InfiniteList;

    public GameObject DailyPrefab;

    public override void OnEnter() {
        var list = new ArrayList();
        for (int i = 0; i < 5000; i++) {
            // Id and Description end in the row index, e.g. row 7 gets Id "#7". The time and
            // amounts are the same for every row.
            var item = new TradeItem {
                Id = "#" + i,
                Time = "20:00 26/03/2016",
                StarArise = "50.000.00",
                Balance = "50.000.000",
                Description = "Hoàn tiền TÀI XỈU phiên #12345678" + i
            };
            list.Add(item);
        }
        InfiniteList.Init(list);
        Finish();
    }
}
