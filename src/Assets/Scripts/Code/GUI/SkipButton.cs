/*
 * Singleton skip button that is shown and hidden through static Show and Hide. Hiding moves the
 * object tree to the ignore layer and fades the sprite to no UV. Showing restores the default
 * layer and the UV saved in Awake. A release calls SkipManager.TriggerSkip, and Awake hides the
 * button so it starts hidden.
 */
using UnityEngine;

[AddComponentMenu("GUI/Skip Button")]
/// <summary>
/// Controls display of console Skip button.
/// </summary>
public class SkipButton : MonoBehaviour
{
    public static SkipButton m_instance;

    public float m_fadeTime = 0;

    protected bool m_enabled = false;
    protected SpriteUV m_spriteUV;

    public static void Show()
    {
        // This throws if no instance has run Awake.
        m_instance.InstanceShow();
    }

    public static void Hide()
    {
        m_instance.InstanceHide();
    }

    public static bool IsHovered()
    {
        return HybridInput.LastHovered == m_instance.gameObject;
    }

    public void OnInputUp()
    {
        SkipManager.TriggerSkip();
    }

    protected void Awake()
    {
        m_instance = this;

        Sprite sprite = GetComponent<Sprite>();
        if (sprite != null)
        {
            // The UV is saved before Hide clears it, so Show has it to restore.
            m_spriteUV = sprite.m_spriteUV;
        }
        Hide();
    }

    protected void InstanceShow()
    {
        Layer.SetLayerRecursive(gameObject, Layer.kDefault);
        m_enabled = true;
        Sprite sprite = GetComponent<Sprite>();
        // The sprite fades only when the object is active; otherwise the UV is set at once.
        if (gameObject.active && sprite != null)
            sprite.FadeToSpriteUV(m_spriteUV, m_fadeTime);
        else if (sprite != null)
            sprite.SetSpriteUV(m_spriteUV);
        // A text mesh on the object is shown or hidden through its renderer.
        if (GetComponent<TextMesh>() != null)
            renderer.enabled = true;
    }

    protected void InstanceHide()
    {
        Layer.SetLayerRecursive(gameObject, Layer.kIgnore);
        m_enabled = false;
        Sprite sprite = GetComponent<Sprite>();
        if (gameObject.active && sprite != null)
            sprite.FadeToSpriteUV(null, m_fadeTime);
        else if (sprite != null)
            sprite.SetSpriteUV(null);
        if (GetComponent<TextMesh>() != null)
            renderer.enabled = false;
    }
}
