using UnityEngine;
using System.Collections;

/// <summary>
/// A lightning flash: shows its renderer for m_flashTime. While m_autoFlash it flashes by itself
/// every m_minInterval to m_maxInterval seconds.
/// </summary>
[AddComponentMenu("Effects/Lightning")]
public class Lightning : MonoBehaviour
{
    public bool m_autoFlash = true;
    public float m_flashTime = 0.15f;
    public float m_minInterval = 4f;
    public float m_maxInterval = 12f;

    /// <summary> Flashes once </summary>
    public void Flash()
    {
        StartCoroutine(_Flash());
    }

    protected IEnumerator _Flash()
    {
        renderer.enabled = true;
        yield return new WaitForSeconds(m_flashTime);
        renderer.enabled = false;
    }

    protected IEnumerator Start()
    {
        renderer.enabled = false;
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(m_minInterval, m_maxInterval));
            if (m_autoFlash)
                Flash();
        }
    }
}
