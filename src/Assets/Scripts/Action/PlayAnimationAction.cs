using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the Animation component attached and set to a specific animation.
/// </summary>
[AddComponentMenu("")]
public class PlayAnimationAction : Action 
{
	public Animation m_animation;		///< Animation component to play
	public AnimationClip m_clip;		///< Animation clip to load and play
	public bool m_persistIfSkipped;		///< Keep the animation transforms around after the Action Queue ends even if skipped?
    public bool m_persistIfNotSkipped;  ///< Keep the animation transforms around after the Action Queue ends even if not skipped?

    public override string ActionName { get { return "Play Animation"; } }

	protected override IEnumerator _StartAction() 
	{
        // Remembered so the object is returned to inactive after the clip.
        bool rootWasInactive = false;

        // Ensure root gameObject is set to active
        if (m_animation.gameObject.active == false)
        {
            rootWasInactive = true;
            m_animation.gameObject.SetActiveRecursively(true);
        }

		m_animation.clip = m_clip;
		m_animation.Play();
		
		// Time-based wait, e.g. a 2 s clip started at 5 s ends at 7 s. A skip exits early without
		// stopping the animation; the queue's cleanup later rewinds it unless a persist flag is
		// set.
		float endTime = Time.time + m_clip.length;
		while (Time.time < endTime && !m_skipping) 
		{
			yield return 1;
		}
        // Reset so the next play waits the full clip length.
        m_skipping = false;

        if (rootWasInactive)
        {
            m_animation.gameObject.SetActiveRecursively(false);
        }
	}
}
