using UnityEngine;

/// <summary>
/// Example script showing how to create a new item and have it be equipped by InvEquipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;
	void Start ()
	{
		// With no IDs, nothing is equipped, but the script is still removed below.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Get or create the InvEquipment class.
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// Integer Random.Range excludes the upper bound, so quality is 0 to 11.
			int count = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
			
				// Resolve an item ID into a real item
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);
			
				// Unknown IDs are logged and skipped, and the rest are still equipped.
				if (baseItem != null)
				{
					// Create an item with the specified base item
					InvGameItem item = new InvGameItem(itemID, baseItem);
	
					// Random quality (for testing purposes only).
					item.quality = (InvGameItem.Quality)Random.Range(0, count);
	
					// Random level for testing purposes only.
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
	
					// Equip this item
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}

		// Removes only this script, so it runs once and the equipment stays.
		Destroy(this);
	}
}
