/*
 * Throttles rapid misses: each press adds heat and heat drains over time. Crossing m_blockHeat
 * blocks clicks for m_blockLength seconds, with a sound, a particle burst and a substitute cursor.
 */
using UnityEngine;


[AddComponentMenu("Activity/Hidden Object Scene/Click Absorber")]
public class HiddenObjectClickAbsorber : MonoBehaviour
{
    public float m_heatPerClick = 0.5f;
    public float m_heatLossRate = 0.3f;
    public float m_blockHeat = 1f;
    public float m_blockLength = 4f;

    public AudioClip m_clip;

    public ParticleEmitter emitter;
    public Sprite clickypantsCursor;

    public void OnInputDown(Vector2 position)
    {
        if (!m_blocking)
        {
            m_currentHeat += m_heatPerClick;
            // The test is strictly greater: with the defaults (0.5 per click, threshold 1), the
            // third quick click blocks, because two clicks reach exactly 1.
            if (m_currentHeat > m_blockHeat)
            {
                m_blocking = true;
                m_startedBlocking = Time.time;

                // Shifted 1000 units along local z while blocking; Update shifts it back by the
                // same amount when the block ends.
                transform.Translate(0f, 0f, -1000f);

                MissEffect(position);
            }
        }
    }
    protected void MissEffect(Vector2 position)
    {
        if (m_clip != null)
        {
            AudioManager.PlaySFX(m_clip, true);
        }

        Vector3 pos = position;
        pos.z = -1000f;
        emitter.transform.position = pos;

        emitter.Emit();
    }

    protected void Update()
    {
        if (m_blocking)
        {
            clickypantsCursor.renderer.enabled = true;
            Screen.showCursor = false;
            if (Time.time > m_startedBlocking + m_blockLength)
            {
                m_currentHeat = 0f;
                m_blocking = false;

                transform.Translate(0f, 0f, 1000f);
            }
        }
        else
        {
            Screen.showCursor = true;
            clickypantsCursor.renderer.enabled = false;
            // Heat drains only while not blocking and never drops below zero; at 0.3 per second, a
            // heat of 1 takes about 3.3 s to clear.
            m_currentHeat = Mathf.Max(m_currentHeat - m_heatLossRate * Time.deltaTime, 0f);
        }
    }

    protected void OnDisable()
    {
        // Only needed when disabled mid-block, since Update no longer runs to show the cursor
        // again.
        if (m_blocking)
        {
            Screen.showCursor = true;
        }
    }

    protected float m_currentHeat;
    protected bool m_blocking;
    protected float m_startedBlocking = -float.MaxValue;
}
