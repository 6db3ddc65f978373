/*
 * A scroll arrow that shifts the inventory by m_adjustment slots when released on. It takes
 * raycasts only while the GUI is interactive and neither it nor the inventory is hidden, and it
 * switches between regular and hover sprites.
 */
using UnityEngine;

[AddComponentMenu("GUI/Inventory/Inventory Scroll Button")]
public class InventoryScrollButton : MonoBehaviour
{
	public int m_adjustment;
	public bool Hidden { get; set; }
	
	public Sprite m_sprite;
	
	public SpriteUV m_regularUV;
	public SpriteUV m_hoverUV;
	
	protected void OnInputUp()
	{
		InventoryDisplay.AdjustScrollTarget(m_adjustment);
	}
	
	protected void Update()
	{
		// 0 is the default layer, 2 ignores raycasts
		gameObject.layer = GameGUIManager.Interactive && !Hidden && !InventoryDisplay.Hidden ? Layer.kDefault : Layer.kIgnore;
		
		// Drawing also checks GUI visibility, which the layer choice above does not.
		if (Hidden || InventoryDisplay.Hidden || !GameGUIManager.Visible)
		{
			m_sprite.SetSpriteUV(null);
            return;
		}
		
		// The UV is set only when it differs, so the sprite is not reassigned every frame.
		if (HybridInput.LastHovered == gameObject && m_sprite.GetSpriteUV() != m_hoverUV)
		{
			m_sprite.SetSpriteUV(m_hoverUV);
		}
		else if (HybridInput.LastHovered != gameObject && m_sprite.GetSpriteUV() != m_regularUV)
		{
			m_sprite.SetSpriteUV(m_regularUV);
		}
	}
}
