// Stands in for NGUI (Tasharen's Unity UI kit) and its example inventory classes: components that keep
// the values the scripts set on them; nothing is drawn or laid out.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	string mText = "";
	public string text { get { return mText; } set { mText = value ?? ""; } }
	public Color effectColor = Color.black;
	public Color gradientBottom = Color.white;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public float fillAmount = 1f;
}

public class UIInput : MonoBehaviour
{
	string mValue = "";
	public string value { get { return mValue; } set { mValue = value ?? ""; } }
	public string defaultText = "";
	public bool isSelected;
	public UILabel label;
}

public class UIButton : MonoBehaviour
{
	bool mEnabled = true;
	public bool isEnabled { get { return mEnabled; } set { mEnabled = value; } }
	public Color defaultColor = Color.white;
	public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
	/// <summary>Number of UpdateColor calls (no colour is tweened here).</summary>
	public int colorUpdates;
	public void UpdateColor(bool instant) { colorUpdates++; }
}

public class UIToggle : MonoBehaviour { public bool value; }

public class UISlider : MonoBehaviour { public float value; }

public class UIScrollBar : MonoBehaviour
{
	public float value;
	public int updates;
	public void ForceUpdate() { updates++; }
}

public class UIScrollView : MonoBehaviour
{
	public int updates;
	public void ResetPosition() { updates++; }
	public void UpdatePosition() { updates++; }
	public void UpdateScrollbars() { updates++; }
}

public class UIGrid : MonoBehaviour
{
	public int repositions;
	public void Reposition() { repositions++; }
}

public class UITable : MonoBehaviour
{
	public int repositions;
	public void Reposition() { repositions++; }
}

public class UIRoot : MonoBehaviour { public int manualWidth = 1280, manualHeight = 720; }

public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour { }

public class UIImageButton : MonoBehaviour { }

public class UICamera : MonoBehaviour { public static bool inputHasFocus; }

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
	public bool isPlaying;
	public void Play() { isPlaying = true; }
}

public static class NGUITools
{
	/// <summary>The clips asked for, in order; nothing plays, so no AudioSource is returned.</summary>
	public static readonly List<AudioClip> SoundsAsked = new List<AudioClip>();

	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip != null) SoundsAsked.Add(clip);
		return null;
	}

	/// <summary>A random integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min >= max) return min;
		return UnityEngine.Random.Range(min, max + 1);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		if (go == null) return;
		foreach (Transform child in go.transform) child.gameObject.SetActive(state);
	}
}

public static class NGUIText
{
	static readonly string[] Tags = { "b", "i", "u", "s", "c", "t", "sub", "sup", "-" };

	/// <summary>Removes NGUI markup: colours [rrggbb]/[rrggbbaa], alpha [aa], [-], [b] [i] [u] [s] [c] [t]
	/// [sub] [sup] and their [/..] ends, and [url=..]/[/url]. Other bracketed text stays.</summary>
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text)) return text;
		var sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '[')
			{
				int end = text.IndexOf(']', i + 1);
				if (end > i && IsSymbol(text.Substring(i + 1, end - i - 1)))
				{
					i = end;
					continue;
				}
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsSymbol(string s)
	{
		string tag = s.StartsWith("/") ? s.Substring(1) : s;
		if (Array.IndexOf(Tags, tag) >= 0 && (tag != "-" || s == "-")) return true;
		if (s.StartsWith("url=") || s == "/url") return true;
		if (s.Length != 2 && s.Length != 6 && s.Length != 8) return false;
		foreach (char c in s) if (!Uri.IsHexDigit(c)) return false;
		return true;
	}
}

// ---- NGUI's example inventory ----

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	public int id;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	/// <summary>The id the item was made from (see InvDatabase.FindByID).</summary>
	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem item) { this.id = id; baseItem = item; }
}

public class InvDatabase : MonoBehaviour
{
	/// <summary>Databases are told apart by this number (the high 16 bits of an item id).</summary>
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>Every database in the scene.</summary>
	public static InvDatabase[] list
	{
		get { return Array.ConvertAll(FindObjectsOfType(typeof(InvDatabase)), o => (InvDatabase)o); }
	}

	/// <summary>id = (databaseID &lt;&lt; 16) | index of the item in that database's items; null if none.</summary>
	public static InvBaseItem FindByID(int id)
	{
		int dbID = id >> 16, index = id & 0xFFFF;
		foreach (var db in list)
			if (db.databaseID == dbID)
				return index < db.items.Count ? db.items[index] : null;
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	/// <summary>Puts the item in its base item's slot; returns what was there before (or the item itself
	/// if it cannot be equipped).</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null || item.baseItem.slot == InvBaseItem.Slot.None) return item;
		return Replace(item.baseItem.slot, item);
	}

	/// <summary>Puts the item (or nothing) in the slot; returns the previous one. An item that does not
	/// belong in that slot is refused and returned.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;
		InvGameItem prev = GetItem(slot);
		if (item == null) mItems.Remove(slot); else mItems[slot] = item;
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		InvGameItem item;
		return mItems.TryGetValue(slot, out item) ? item : null;
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	/// <summary>The item picked up and not yet put down (one for all slots).</summary>
	static InvGameItem mDraggedItem;

	/// <summary>A click swaps the held item with the slot's; a slot that refuses it gives it back.</summary>
	protected void OnClick()
	{
		if (mDraggedItem != null || observedItem != null) mDraggedItem = Replace(mDraggedItem);
	}
}

public class UIItemStorage : MonoBehaviour
{
	public List<InvGameItem> items = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return slot >= 0 && slot < items.Count ? items[slot] : null; }

	/// <summary>Stores the item in the slot; returns the previous one.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0) return item;
		while (items.Count <= slot) items.Add(null);
		InvGameItem prev = items[slot];
		items[slot] = item;
		return prev;
	}
}
