using UnityEngine;

/// <summary>
/// Example script showing how to create a random piece of equipment and have it be equipped by InvEquipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		// Without a target equipment, clicking does nothing.
		if (equipment == null) return;

		// Get the first database
		var list = InvDatabase.list[0].items;
		if (list.Count == 0) return;

		// Integer Random.Range excludes the upper bound, so quality is 0 to 11.
		int count = 12;

		// Random index within the list
		int index = Random.Range(0, list.Count);

		// Resolve an item
		InvBaseItem baseItem = list[index];
		
		// Create an item with the specified base item
		InvGameItem item = new InvGameItem(index, baseItem);
		
		// Random quality (for testing purposes only).
		item.quality = (InvGameItem.Quality)Random.Range(0, count);
		
		// Random level for testing purposes only.
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip this item
		equipment.Equip(item);
	}
}
