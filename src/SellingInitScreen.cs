/*
 * Builds a scrollable list from the JSON array stored in player prefs under agentList. Each entry
 * gets its own prefab instance with labels filled from the entry's fields. The grid and scroll
 * view are then laid out again.
 */
using Procurios.Public;
using UnityEngine;
using System.Collections;

public class SellingInitScreen : ActionBase {
    public UIScrollView DailyScrollView;
    public UIGrid DailyGrid;

    public Transform DailyParent;
    public GameObject DailyPrefab;

    public override void OnEnter() {
        IList data = JSON.JsonDecode(PlayerPrefs.GetString("agentList")) as IList;
        for (int i = 0; i < data.Count; i++) {
            IDictionary item = data[i] as IDictionary;
            GameObject obj = UnityEngine.Object.Instantiate(DailyPrefab) as GameObject;
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // new parent instead of keeping its world placement.
            obj.transform.SetParent(DailyParent, false);
            // The name field is read for every entry. The other four fields are optional, and
            // their labels keep the prefab's text when absent.
            obj.transform.FindChild("Label - Daily").GetComponent<UILabel>().text = item["name"].ToString();
            if (item.Contains("username")) {
                obj.transform.FindChild("Label - ID").GetComponent<UILabel>().text = item["username"].ToString();
            }
            if (item.Contains("phone")) {
                obj.transform.FindChild("Label - Tel").GetComponent<UILabel>().text = item["phone"].ToString();
            }
            if (item.Contains("addr")) {
                obj.transform.FindChild("Label - Address").GetComponent<UILabel>().text = item["addr"].ToString();
            }
            if (item.Contains("guaranty")) {
                obj.transform.FindChild("Label - Star").GetComponent<UILabel>().text = item["guaranty"].ToString();
            }
        }
        // The grid is repositioned before the scroll view updates, so the bounds and scrollbars
        // take in the newly added rows.
        DailyGrid.Reposition();
        DailyScrollView.UpdatePosition();
        DailyScrollView.UpdateScrollbars();
        Finish();
    }
}
