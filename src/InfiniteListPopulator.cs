using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A scrolling list: Init shows one row per item under the list's object, each row with a label
/// per field of the item, named after the field.
/// </summary>
public class InfiniteListPopulator : MonoBehaviour
{
	public void Init(ArrayList items)
	{
		foreach (Transform row in transform) {
			Destroy(row.gameObject);
		}
		for (int i = 0; i < items.Count; i++) {
			GameObject row = new GameObject("Row " + i);
			row.transform.SetParent(transform, false);
			foreach (FieldInfo field in items[i].GetType().GetFields()) {
				GameObject cell = new GameObject(field.Name);
				cell.transform.SetParent(row.transform, false);
				object value = field.GetValue(items[i]);
				cell.AddComponent<UILabel>().text = value == null ? string.Empty : value.ToString();
			}
		}
	}
}

public class InfiniteListLog : InfiniteListPopulator
{
}

public class InfiniteTXListLeaderboard : InfiniteListPopulator
{
}

public class InfiniteListPlayHistory : InfiniteListPopulator
{
}

public class InfiniteTXListSessionDetail : InfiniteListPopulator
{
}
