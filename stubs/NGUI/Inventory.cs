// Stand-in for the inventory classes of NGUI's examples, written from the five scripts of src/ that
// use them: items and their databases, the equipment that wears them, a storage and the UI slots.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem {
	public enum Slot { None, Weapon, Shield, Head, Body }

	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 1;
	/// <summary>Shown at the attachment point of the item's slot while it is equipped.</summary>
	public GameObject attachment;
}

public class InvGameItem {
	/// <summary>Twelve grades, worst first.</summary>
	public enum Quality { Poor, Common, Plain, Fine, Sound, Keen, Rare, Choice, Noble, Grand, Heroic, Mythic }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Sound;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem) {
		this.id = id;
		this.baseItem = baseItem;
	}
	public string name { get { return baseItem.name; } }
}

/// <summary>A database of base items; an item's ID is its place in all the scene's databases, in order.</summary>
public class InvDatabase : MonoBehaviour {
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list { get { return FindObjectsOfType<InvDatabase>(); } }

	public static InvBaseItem FindByID(int id) {
		foreach (var database in list) {
			if (id >= 0 && id < database.items.Count) return database.items[id];
			id -= database.items.Count;
		}
		return null;
	}
}

/// <summary>The items an object wears, one a slot; each shows at the attachment points below it.</summary>
public class InvEquipment : MonoBehaviour {
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

	/// <summary>Puts the item in the slot and hands back the one it held; an item of another slot is handed back.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item) {
		if (item != null && item.baseItem.slot != slot) return item;
		var previous = GetItem(slot);
		items[slot] = item;
		foreach (var point in GetComponentsInChildren<InvAttachmentPoint>())
			if (point.slot == slot) point.Attach(item != null ? item.baseItem.attachment : null);
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { return items.TryGetValue(slot, out var item) ? item : null; }
}

public class UIItemStorage : MonoBehaviour {
	public List<InvGameItem> items = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return slot < items.Count ? items[slot] : null; }

	public InvGameItem Replace(int slot, InvGameItem item) {
		while (items.Count <= slot) items.Add(null);
		var previous = items[slot];
		items[slot] = item;
		return previous;
	}
}

/// <summary>Shows its item on its label; a click swaps that item with the one the cursor holds.</summary>
public abstract class UIItemSlot : MonoBehaviour {
	/// <summary>The item the cursor holds.</summary>
	public static InvGameItem held;
	public UILabel label;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void Update() {
		if (label != null) label.text = observedItem != null ? observedItem.name : "";
	}

	void OnClick() { held = Replace(held); }
}
