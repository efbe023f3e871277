/*
 * Runs once at start: it resolves each listed ID in the item database and equips that item with a
 * random quality and level, adding an equipment component if none exists. It then removes itself.
 */
using UnityEngine;

/// <summary>
/// This script will randomly equip a bunch of random items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var inv = GetComponent<InvEquipment>();
			if (inv == null) inv = gameObject.AddComponent<InvEquipment>();

			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				var item = InvDatabase.FindByID(id);

				if (item != null)
				{
					var gameItem = new InvGameItem(id, item);
					// Integer Random.Range excludes the top value, so quality is one of 0 to 11.
					gameItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					gameItem.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
					inv.Equip(gameItem);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + id);
				}
			}
		}
		// This runs even when there are no IDs, so the component never stays behind.
		Destroy(this);
	}
}
