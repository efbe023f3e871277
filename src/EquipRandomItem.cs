using UnityEngine;

/// <summary>
/// This very simple script causes the inventory to equip a random inventory item. Attach it to any clickable object.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Items are drawn only from the first database in InvDatabase.list.
		var list = InvDatabase.list[0].items;
		if (list.Count == 0) return;

		int maxQuality = 12;
		int index = Random.Range(0, list.Count);
		var item = list[index];

		// The list index is used as the item ID.
		var gameItem = new InvGameItem(index, item);
		gameItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		gameItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
		equipment.Equip(gameItem);
	}
}
