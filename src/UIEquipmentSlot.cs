using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a weapon storage system using UIDragDropItem.
/// Usage: Create a new scene with just a camera (2D). Create a UI->Panel for the background, then
/// create a UI->Sprite that will house the weapon. Finally, create another Sprite with this script
/// attached to it.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// What item should be displayed?
	/// </summary>

	override protected InvGameItem observedItem
	{
		get
		{
			// With no equipment linked, the slot shows nothing.
			return equipment != null ? equipment.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Retrieve the item from the equipment.
	/// </summary>

	override protected InvGameItem Replace (InvGameItem item)
	{
		// Without equipment, the incoming item is returned unchanged, as if refused.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
