/*
 * Uses the same charge and label logic as the plain hint button, but shows the charge by cropping
 * two sprites. The full sprite's top border and the background sprite's bottom border both follow
 * the displayed fullness. Both sprites are resynced with their atlas on every frame. A press
 * forwards to HintStatus.PressedHintButton.
 */
using UnityEngine;

public class HintButtonEmpress : Button3D
{
    public Sprite m_fullButtonSprite;
    public Sprite m_backgroundButtonSprite;
    [SerializeField]
    protected Local3dText m_label;
    [SerializeField]
    protected TaggedText m_hintText;
    [SerializeField]
    protected TaggedText m_skipText;
    [SerializeField]
    protected TaggedText m_skipChargingText;
    protected float m_displayedFullness;

    public float m_fadeDuration = 0.5f;

    [SerializeField]
    protected float m_emptyRate = 0.5f;

    protected override void Update()
    {
        base.Update();

        m_label.renderer.enabled = GameGUIManager.Visible;

        // The display jumps up to a higher charge at once but drains at m_emptyRate per second,
        // never below the real charge. For example, 1 drains to 0.75 after a 0.5 s frame at the
        // default rate 0.5.
        if (HintStatus.Fullness > m_displayedFullness)
            m_displayedFullness = HintStatus.Fullness;
        else
            m_displayedFullness = Mathf.Max(HintStatus.Fullness, m_displayedFullness - m_emptyRate * Time.deltaTime);

        // This is called even when fullness has not changed, so both sprite meshes are rebuilt on
        // every Update.
        SetButtonFullness();
        // The MonoBehaviour cast makes a destroyed hint user count as absent, which falls back to
        // the hint text.
        if (HintStatus.RegisteredHintUser as MonoBehaviour)
        {
            HintMode mode = HintStatus.DetectCurrentMode();
            if (mode == HintMode.HINT)
            {
                m_label.m_text = m_hintText;
            }
            else if (mode == HintMode.CANTSKIP)
            {
                m_label.m_text = m_skipChargingText;
            }
            else if (mode == HintMode.SKIP)
            {
                m_label.m_text = m_skipText;
            }
        }
        else
        {
            m_label.m_text = m_hintText;
        }
    }

    private void SetButtonFullness()
    {
        float fullness = m_displayedFullness;

        if (m_fullButtonSprite)
        {
            // The two borders always add up to 1. For example, fullness 0.25 gives the full sprite
            // a top border of 0.75 and the background a bottom border of 0.25.
            m_fullButtonSprite.m_topBorder = (1f - fullness);
            // The old filter mesh is destroyed before the atlas sync, so the new border value is
            // used for the rebuilt mesh.
            m_fullButtonSprite.DestroyFilterMesh();
            m_fullButtonSprite.SyncWithAtlasNoCleanup();
        }
        if (m_backgroundButtonSprite)
        {
            m_backgroundButtonSprite.m_bottomBorder = fullness;
            m_backgroundButtonSprite.DestroyFilterMesh();
            m_backgroundButtonSprite.SyncWithAtlasNoCleanup();
        }
    }

    private void OnButtonPressed()
    {
        HintStatus.PressedHintButton();
    }
}
