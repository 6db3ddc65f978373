using UnityEngine;

[AddComponentMenu("GUI/Fading GUI Item")]
/// <summary>
/// Simple script controlling GUI fading in and out that's meant to hook into GameGUIManager
/// independent of the "Visible/Hidden/Visible_Nonblocking" GUI state of the game.
/// Does not control enabled/disabled state of object, only does fading visual effect.
/// </summary>
public class FadingGUIItem : GameGUIItem
{
    [SerializeField]
    protected float m_fadeTime = 0.35f;

    protected Color m_startColor;
    protected float m_fadeParam;

    protected virtual void Start()
    {
        // The colour is read once. Each Update fades from clear to this colour, so later edits to
        // the material colour get overwritten.
        m_startColor = renderer.material.color;
    }

    protected override void Update()
    {
        // The fade moves 1/m_fadeTime per second: 0.35 s from empty to full. A zero fade time
        // divides to infinity, and Min/Max turn that into a snap.
        if (GameGUIManager.Visible)
            m_fadeParam = Mathf.Min(1, m_fadeParam + Time.deltaTime / m_fadeTime);
        else
            m_fadeParam = Mathf.Max(0, m_fadeParam - Time.deltaTime / m_fadeTime);

        if (renderer)
            renderer.material.color = Color.Lerp(Color.clear, m_startColor, m_fadeParam);

        OnGUIText onGUIText = GetComponent<OnGUIText>();
        if (onGUIText)
            onGUIText.Visible = GameGUIManager.Visible && !FullscreenFader.Visible;

        gameObject.layer = GameGUIManager.Interactive ? Layer.kDefault : Layer.kIgnore;
    }
}
