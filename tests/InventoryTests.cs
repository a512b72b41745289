/*
 * Checks the Figure's equipment, the models hung at attachment points and the item slots that swap
 * on click. Each test starts a fresh run with Play.Start and mostly waits 0.1 s before it reads
 * state through named objects and the scene's "show" text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>NGUI's inventory examples in the example's inventory corner.</summary>
public class InventoryTests {
	static InvEquipment Equipment() { return GameObject.Find("Figure").GetComponent<InvEquipment>(); }

	/// <summary>
	/// Returns the one transform parented to the named point, or null when there is none;
	/// SingleOrDefault throws if two hang there, so callers also check there is at most one model.
	/// </summary>
	static Transform Child(string point) {
		var parent = GameObject.Find(point).transform;
		return UnityEngine.Object.FindObjectsOfType<Transform>().SingleOrDefault(t => t.parent == parent);
	}

	[Fact]
	public void EquipItemsEquipsItsKnownIdsAndWarnsOfTheRest() {
		// Start-up warnings go to Console.Error, so it is swapped for a StringWriter and restored
		// in finally, even if the run throws.
		var log = new StringWriter();
		var error = Console.Error;
		Console.SetError(log);
		try { Play.Start().Do("wait 0.1"); }
		finally { Console.SetError(error); }
		Assert.Contains("Can't resolve the item ID of 99", log.ToString());
		var weapon = Equipment().GetItem(InvBaseItem.Slot.Weapon);
		Assert.Equal(("Sword", "Helmet"), (weapon.name, Equipment().GetItem(InvBaseItem.Slot.Head).name));
		Assert.InRange(weapon.itemLevel, 1, 10);
		Assert.Null(GameObject.Find("Figure").GetComponent<EquipItems>());
	}

	[Fact]
	public void EquipRandomItemEquipsAnItemOfTheFirstDatabase() {
		var scene = Play.Start();
		scene.Do("wait 0.1");
		var slots = Enum.GetValues<InvBaseItem.Slot>();
		var before = slots.Select(Equipment().GetItem).ToList();
		scene.Do("click EquipRandomItem");
		// Except drops every item that was equipped before the click, and Single requires that
		// exactly one slot changed.
		var changed = slots.Select(Equipment().GetItem).Except(before).Single();
		Assert.Same(InvDatabase.FindByID(changed.id), changed.baseItem);

		// With no equipment to fill and the first database emptied, the next click must leave the
		// shown text unchanged.
		GameObject.Find("EquipRandomItem").GetComponent<EquipRandomItem>().equipment = null;
		InvDatabase.list[0].items.Clear();
		var shown = scene.Do("show");
		scene.Do("click EquipRandomItem");
		Assert.Equal(shown, scene.Do("show"));
	}

	[Fact]
	public void AnAttachmentPointHoldsTheModelOfItsSlotsItem() {
		var scene = Play.Start();
		scene.Do("wait 0.1");
		var sword = Child("WeaponPoint");
		Assert.Equal("SwordModel(Clone)", sword.gameObject.name);
		Assert.Equal(GameObject.Find("WeaponPoint").transform.position, sword.position);

		var equipment = Equipment();
		equipment.Equip(new InvGameItem(0, InvDatabase.FindByID(0)));
		scene.Do("wait 0.1");
		// Re-equipping item 0 keeps the same model object, while item 3 leaves the point empty and
		// destroys the old model.
		Assert.Same(sword, Child("WeaponPoint"));
		equipment.Equip(new InvGameItem(3, InvDatabase.FindByID(3)));
		scene.Do("wait 0.1");
		Assert.Null(Child("WeaponPoint"));
		// Unity's overloaded == reports a destroyed object as null, which Assert.Null's plain
		// reference check would not see.
		Assert.True(sword == null);
	}

	[Theory]
	[InlineData("EquipmentSlot", "Sword")]
	[InlineData("StorageSlot", "Axe")]
	public void AnItemSlotShowsItsItemAndAClickSwapsItWithTheHeldOne(string slot, string item) {
		var scene = Play.Start();
		scene.Do("wait 0.1");
		Assert.Contains($"slot {slot} {item}\n", scene.Do("show"));
		scene.Do("click " + slot);
		Assert.Contains($"slot {slot} \n", scene.Do("show"));
		Assert.Contains($"held {item}", scene.Do("show"));
		scene.Do("click " + slot);
		Assert.Contains($"slot {slot} {item}\n", scene.Do("show"));
		Assert.Contains("held \n", scene.Do("show"));
	}

	[Fact]
	public void ItemSlotsWithNothingToObserveShowNothingAndHandTheItemBack() {
		var scene = Play.Start();
		var slot = GameObject.Find("EquipmentSlot").GetComponent<UIEquipmentSlot>();
		var storage = GameObject.Find("StorageSlot").GetComponent<UIStorageSlot>();
		slot.equipment = null;
		storage.storage = null;
		// Item 1 shows as Axe; with nothing to observe, both clicks hand it back, so it stays held
		// and both labels are empty.
		UIItemSlot.held = new InvGameItem(1, InvDatabase.FindByID(1));
		scene.Do("click EquipmentSlot");
		scene.Do("click StorageSlot");
		Assert.Equal(("", "", "Axe"), (slot.label.text, storage.label.text, UIItemSlot.held.name));
	}
}
