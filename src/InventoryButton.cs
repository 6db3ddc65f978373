/*
 * A slot button that, while GUI input is enabled, reports a press to the inventory display by its
 * slot index.
 */
using UnityEngine;

[AddComponentMenu("GUI/Inventory/Inventory Slot Button")]
public class InventoryButton : GameGUIItem
{
    public int m_slotNumber;
	
	public int SlotNumber
	{
		get
		{
			return m_slotNumber;
		}
	}
	
	public void OnInputDown()
	{
        if (GameGUIManager.Interactive)
            InventoryDisplay.MouseDownOnSlot(m_slotNumber);
	}

    protected override void Update()
    {
    }
	
}
