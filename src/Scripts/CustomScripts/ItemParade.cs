using UnityEngine;

using System.Collections;

/// <summary>
/// Items shown in a scene that, once started, are given to the player one after another,
/// each flying into the inventory bar.
/// </summary>
[AddComponentMenu("Activity/Hidden Object Scene/Item Parade")]
public class ItemParade : MonoBehaviour
{
    protected static ItemParade s_instance;

    public static bool ItemParadeExists
    {
        get { return s_instance; }
    }

    public static void StartItemParade()
    {
        s_instance.StartCoroutine(s_instance.Parade());
    }

    /// <summary>The items, the sprite showing each and the variable that gives it.</summary>
    public InventoryItem[] m_items;
    public Sprite[] m_sprites;
    public StateBool[] m_itemVars;

    protected void Awake()
    {
        s_instance = this;
    }

    protected IEnumerator Parade()
    {
        for (int i = 0; i < m_items.Length; i++)
        {
            Sprite sprite = m_sprites[i];
            m_itemVars[i].Value = true;
            Coroutine flight = InventoryDisplay.AnimateItemAcquisition(m_items[i], sprite.transform, sprite.GetSpriteUV(), sprite.SpriteMaterial, m_itemVars[i]);
            sprite.SetSpriteUV(null);
            yield return flight;
        }
    }
}
