/*
 * Draws the hint button's charge and label from HintStatus each frame. The displayed fullness
 * jumps up at once but drains at m_emptyRate per second, and it sets the alpha of the icon and the
 * label. The label text follows the mode of the registered hint user, and a press goes to
 * HintStatus.PressedHintButton.
 */
using UnityEngine;

[AddComponentMenu("GUI/Hint Button")]
/// <summary>
/// The actual hint button. Load up an icon for it, set the rate it fades down,
/// then leave it to fade down whenever it's used. Works in conjunction with
/// HintStatus.
/// </summary>
public class HintButton : Button3D
{
    [SerializeField]
    protected Sprite m_icon;
    [SerializeField]
    protected float m_emptyRate;
    [SerializeField]
    protected Local3dText m_label;
    [SerializeField]
    protected TaggedText m_hintText;
    [SerializeField]
    protected TaggedText m_skipText;
    [SerializeField]
    protected TaggedText m_skipChargingText;

    protected float m_displayedFullness;

    private void OnButtonPressed()
    {
        HintStatus.PressedHintButton();
    }

    protected override void Update()
    {
        base.Update();

        m_label.renderer.enabled = GameGUIManager.Visible;

        // The display rises at once to a higher charge but falls no faster than m_emptyRate per
        // second, and never below the real value. For example, displayed 1, Fullness 0, rate 2 and
        // a 0.1 s frame give 0.8.
        if (HintStatus.Fullness > m_displayedFullness)
            m_displayedFullness = HintStatus.Fullness;
        else
            m_displayedFullness = Mathf.Max(HintStatus.Fullness, m_displayedFullness - m_emptyRate * Time.deltaTime);
        // The icon peaks at half opacity and the label at full opacity.
        m_icon.renderer.material.color = new Color(1, 1, 1, 0.5f * m_displayedFullness);
        m_label.renderer.material.color = new Color(0, 0, 0, 1.0f * m_displayedFullness);

        // The cast to MonoBehaviour brings in Unity's object test, so a destroyed hint user counts
        // as absent. A mode outside the three listed leaves the label text unchanged.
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
}
