/*
 * Static controls for the completion badge's animation. Show and Hide jump straight to the last or
 * first frame, while Animate plays the animation through. Each does nothing if no instance has run
 * Awake.
 */
using UnityEngine;

[AddComponentMenu("GUI/Node Complete Badge")]
/// <summary>
/// Simple singleton controlling display of node completed badge
/// Call Show() or Hide() static functions to control popup.
/// </summary>
public class NodeCompleteBadge : GameGUIItem
{
    protected static NodeCompleteBadge m_instance;

    public static void Show()
    {
        if (m_instance)
        {
            m_instance.animation.Play();
            // Setting every state to its end, sampling, then stopping poses the badge at its final
            // frame without playing the animation.
            foreach (AnimationState animState in m_instance.animation)
            {
                animState.normalizedTime = 1f;
            }
            m_instance.animation.Sample();
            m_instance.animation.Stop();
        }
    }

    public static void Animate()
    {
        if (m_instance)
        {
            m_instance.animation.Play();
        }
    }

    public static void Hide()
    {
        if (m_instance)
        {
            m_instance.animation.Play();
            foreach (AnimationState animState in m_instance.animation)
            {
                // This is the same jump as in Show, but to the first frame.
                animState.normalizedTime = 0f;
            }
            m_instance.animation.Sample();
            m_instance.animation.Stop();
        }
    }

    protected void Awake()
    {
        // The most recent Awake replaces any earlier instance.
        m_instance = this;
    }
}
