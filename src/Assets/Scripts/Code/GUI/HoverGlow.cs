/*
 * Stores heat and cool speeds and a CanGlow flag that other scripts toggle, and switches off every
 * listed glow renderer on Start.
 */
using UnityEngine;

[AddComponentMenu("GUI/Hover Glow")]
public class HoverGlow : MonoBehaviour
{
    [SerializeField]
    protected float m_heatSpeed = 4;
    [SerializeField]
    protected float m_coolSpeed = 2;
    [SerializeField]
    protected Renderer[] m_renderer;

    [SerializeField]
    protected bool m_canGlow = true;
    public bool CanGlow { get { return m_canGlow; } set { m_canGlow = value; } }

    protected void Start()
    {
        // m_renderer and each of its entries must be assigned, or Start throws.
        for (int i = 0; i < m_renderer.Length; i++)
        {
            m_renderer[i].enabled = false;
        }
    }
}
