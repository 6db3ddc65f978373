// Stands in for the in-house sprite renderer's SpriteAnimation: it steps its Sprite through a sequence of SpriteUVs.
using System.Collections;
using UnityEngine;

/// <summary> Shows the SpriteUVs of its sequence on the Sprite beside it, one per m_secondsPerFrame </summary>
public class SpriteAnimation : MonoBehaviour
{
    public SpriteSequence m_sequence;
    public float m_secondsPerFrame = 0.1f;
    public float m_fadingFactor;        ///< Part of a frame's time spent crossfading into it
    public bool m_loop;
    public bool m_playOnAwake;
    protected int m_run;                ///< Counts Play/Stop calls; a run stops when it changes

    /// <summary> Time to play the sequence once </summary>
    public float Duration { get { return m_sequence.sprites.Length * m_secondsPerFrame; } }

    public void Play()
    {
        StartCoroutine(Animate(++m_run));
    }

    public void Stop()
    {
        m_run++;
    }

    protected void Awake()
    {
        if (m_playOnAwake)
            Play();
    }

    protected IEnumerator Animate(int run)
    {
        Sprite sprite = GetComponent<Sprite>();
        do
        {
            foreach (SpriteUV uv in m_sequence.sprites)
            {
                if (run != m_run)
                    yield break;
                sprite.SetSpriteUV(uv);
                yield return new WaitForSeconds(m_secondsPerFrame);
            }
        } while (m_loop && run == m_run);
    }
}

/// <summary> The frames of a SpriteAnimation </summary>
[System.Serializable]
public class SpriteSequence
{
    public SpriteUV[] sprites = new SpriteUV[0];
}
