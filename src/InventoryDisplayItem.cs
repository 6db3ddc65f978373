/*
 * One inventory icon with a count drawn from numerator, separator and denominator sprites. It
 * remembers whether it is shown and the last numbers it was given. Hiding clears every sprite and
 * showing restores the icon and the count. New numbers set while hidden are stored and only drawn
 * on the next Show.
 */
using UnityEngine;

[AddComponentMenu("GUI/Inventory/Inventory Display Item")]
public class InventoryDisplayItem : MonoBehaviour
{
    public Sprite m_icon;
    
    public Sprite m_numeratorSprite;
    public Sprite m_denominatorSprite;
    public Sprite m_separatorSprite;
    
    public SpriteUV m_separatorSpriteUV;
    public Transform m_numeratorAlonePos;
    public Transform m_numeratorWithDenomPos;
    public SpriteUV[] m_quantitySpriteUVs;
    
    protected bool m_shown;
    
    protected InventoryItem m_item;
    protected int m_numerator;
    protected int m_denominator;
    
    /// <summary>
    /// The icon sprite changes at once only while shown; otherwise Show picks up the new item.
    /// </summary>
    public InventoryItem Item
    {
        get
        {
            return m_item;
        }
        set
        {
            m_item = value;
            
            if (m_shown)
            {
                m_icon.SetSpriteUV(m_item.m_icon);
            }
        }
    }
	
	/// <summary>
	/// Reading renderer.material gives this renderer its own material instance, so a tint does not
	/// spread to other icons that share the material.
	/// </summary>
	public Color IconColor
	{
		set
		{
			m_icon.renderer.material.color = value;
		}
	}
	
	public Color CountColor
	{
		set
		{
			m_numeratorSprite.renderer.material.color = value;
			m_denominatorSprite.renderer.material.color = value;
			m_separatorSprite.renderer.material.color = value;
		}
	}
    
    public void Hide()
    {
        if (m_shown)
        {
            m_shown = false;
            
            m_icon.SetSpriteUV(null);
            m_numeratorSprite.SetSpriteUV(null);
            m_denominatorSprite.SetSpriteUV(null);
            m_separatorSprite.SetSpriteUV(null);
        }
    }
    
    public void Show()
    {
        // Guarded so repeated calls don't redraw, and Show needs an item set first because it
        // reads m_item.m_icon.
        if (!m_shown)
        {
            m_shown = true;
            
            m_icon.SetSpriteUV(m_item.m_icon);
            
            UpdateQuantitySprites();
        }
    }
    
    public void SetQuantityDisplayed(int numerator, int denominator)
    {
        // Unchanged numbers skip the redraw, and both fields start at 0, so setting 0 over 0 on a
        // fresh icon draws nothing new.
        if ((numerator == m_numerator) && (denominator == m_denominator)) return;

        m_numerator = numerator;
        m_denominator = denominator;
        
        if (m_shown) UpdateQuantitySprites();
    }
    
    /// <summary>
    /// Each number indexes m_quantitySpriteUVs directly, so it must be below that array's length.
    /// Without a denominator, 0 or 1 shows no number and 2 or more shows it alone; with one, both
    /// numbers and the separator use the other layout, so 0 held of 2 sought shows 0 over 2.
    /// </summary>
    protected void UpdateQuantitySprites()
    {
        if (m_denominator == 0)
        {
            m_denominatorSprite.SetSpriteUV(null);
            m_separatorSprite.SetSpriteUV(null);
            
            if (m_numerator >= 2)
            {
                m_numeratorSprite.SetSpriteUV(m_quantitySpriteUVs[m_numerator]);
                
                m_numeratorSprite.transform.localPosition = m_numeratorAlonePos.localPosition;
                m_numeratorSprite.transform.localRotation = m_numeratorAlonePos.localRotation;
                m_numeratorSprite.transform.localScale = m_numeratorAlonePos.localScale;
            }
            else
            {
                m_numeratorSprite.SetSpriteUV(null);
            }
        }
        else
        {
            m_numeratorSprite.SetSpriteUV(m_quantitySpriteUVs[m_numerator]);
            m_denominatorSprite.SetSpriteUV(m_quantitySpriteUVs[m_denominator]);
            m_separatorSprite.SetSpriteUV(m_separatorSpriteUV);
            
            m_numeratorSprite.transform.localPosition = m_numeratorWithDenomPos.localPosition;
            m_numeratorSprite.transform.localRotation = m_numeratorWithDenomPos.localRotation;
            m_numeratorSprite.transform.localScale = m_numeratorWithDenomPos.localScale;
        }
    }
}
