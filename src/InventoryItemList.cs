/*
 * Asset that holds an array of inventory item definitions.
 */
using UnityEngine;

public class InventoryItemList : ScriptableObject
{
	public InventoryItem[] m_inventoryItems;
}
