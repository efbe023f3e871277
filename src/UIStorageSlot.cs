using UnityEngine;

/// <summary>
/// Attaching this script to a GameObject along with a few other components
/// allows it to be used as a storage space for the UIItemStorage slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;

	/// <summary>
	/// What item should be displayed?
	/// </summary>

    override protected InvGameItem observedItem
    {
        get
        {
            // slot is an index into the linked storage. Without storage, the slot shows nothing.
            return storage != null ? storage.GetItem(slot) : null;
        }
    }

    /// <summary>
    /// Store the item in the storage.
    /// </summary>

    override protected InvGameItem Replace (InvGameItem item)
    {
        // Without storage, the incoming item is returned unchanged instead of being stored.
        return (storage != null) ? storage.Replace(slot, item) : item;
    }
}
