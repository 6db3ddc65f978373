/*
 * Sets the label, colour and ready effects of a hint button from HintStatus. Each frame, the
 * registered hint user's mode picks the label. The ready sound and particle burst play once each
 * time the button becomes ready, and m_playedChargedEffect is reset whenever it is not ready. A
 * press goes straight to HintStatus.PressedHintButton.
 */
using UnityEngine;

[AddComponentMenu("GUI/Simple Hint Button")]
/// <summary>
/// Simple hint button. Shows the hint or skip label once charged and plays
/// a ready effect. Works in conjunction with HintStatus.
/// </summary>
public class SimpleHintButton : MonoBehaviour
{
    [SerializeField]
    protected Color m_fullTextColor;
    [SerializeField]
    protected Color m_notFullTextColor;
    [SerializeField]
    protected Local3dText m_label;
    [SerializeField]
    protected TaggedText m_hintText;
    [SerializeField]
    protected TaggedText m_skipText;
    [SerializeField]
    protected TaggedText m_skipChargingText;
    [SerializeField]
    protected AudioClip m_readySFX;
    [SerializeField]
    protected ParticleEmitter[] m_emitter;
    [SerializeField]
    protected HoverGlow m_hoverGlow;

    protected bool m_playedChargedEffect = false;

    private void OnInputDown()
    {
        HintStatus.PressedHintButton();
    }

    protected void Update()
    {
        if (HintStatus.RegisteredHintUser as MonoBehaviour)
        {
            HintMode mode = HintStatus.DetectCurrentMode();
            if (mode == HintMode.HINT)
            {
                // In hint mode the label appears only at full charge; below that the label is
                // cleared and the effect is reset to play again.
                if (HintStatus.Fullness >= 1f)
                {
                    m_label.m_text = m_hintText;
                    m_label.renderer.material.color = m_fullTextColor;

                    if (!m_playedChargedEffect)
                    {
                        AudioManager.PlaySFX(m_readySFX);
                        for (int i = 0; i < m_emitter.Length; i++)
                        { m_emitter[i].Emit(); }
                        // The flag keeps the sound and burst from repeating on every frame while
                        // the button stays ready.
                        m_playedChargedEffect = true;
                    }
                }
                else
                {
                    m_playedChargedEffect = false;
                    m_label.m_text = null;
                }
            }
            else if (mode == HintMode.CANTSKIP)
            {
                // Clearing the flag here lets the effect play when the mode changes to SKIP.
                m_label.m_text = m_skipChargingText;
                m_label.renderer.material.color = m_notFullTextColor;

                m_playedChargedEffect = false;
            }
            else if (mode == HintMode.SKIP)
            {
                // Skip mode counts as ready whatever the charge.
                m_label.renderer.material.color = m_fullTextColor;
                m_label.m_text = m_skipText;

                if (!m_playedChargedEffect)
                {
                    AudioManager.PlaySFX(m_readySFX);
                    for (int i = 0; i < m_emitter.Length; i++)
                    { m_emitter[i].Emit(); }
                    m_playedChargedEffect = true;
                }
            }

            if (m_hoverGlow)
            {
                // While a hint user is live, glow is allowed only at exactly full charge.
                m_hoverGlow.CanGlow = HintStatus.Fullness == 1f;
            }
        }
        else
        {
            // With no live hint user the label is cleared and glow is always allowed. The effect
            // flag keeps its last value.
            m_label.m_text = null;
            if (m_hoverGlow)
            {
                m_hoverGlow.CanGlow = true;
            }
        }
    }
}
