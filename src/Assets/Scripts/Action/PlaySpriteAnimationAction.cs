using UnityEngine;
using System.Collections;

/// <summary>
/// Plays one of the SpriteAnimation components attached to the ActionQueue.
/// </summary>
[AddComponentMenu("")]
public class PlaySpriteAnimationAction : Action
{
	public SpriteAnimation m_spriteAnimation;	///< The animation to play

	public bool m_fadeInFromCurrent;			///< Does the animation cross-fade in from the ordinary material (default) spritemesh uv?
	public SpriteUV m_fadeOutTo;					///< If animation loops, is there a material uv to fade to after?
	
	public override string ActionName { get { return "Play Sprite Animation"; } }
	
	protected override IEnumerator _StartAction()
	{
        // Fetched from the animation's own object; Skip uses the same component.
        Sprite spriteMesh = m_spriteAnimation.GetComponent<Sprite>();
		if(m_fadeInFromCurrent)
		{
            // The cross-fade takes the m_fadingFactor share of one frame and the wait covers the
            // rest. At 0.1 s per frame and factor 0.4, that is a 0.04 s fade then a 0.06 s hold.
            yield return spriteMesh.FadeToSpriteUV(m_spriteAnimation.m_sequence.sprites[0], m_spriteAnimation.m_secondsPerFrame * m_spriteAnimation.m_fadingFactor);
            yield return new WaitForSeconds(m_spriteAnimation.m_secondsPerFrame * (1 - m_spriteAnimation.m_fadingFactor));

            // Skip already set the end UV during the fade, so playback is not started.
            if (m_skipping) yield break;
		}
		
		m_spriteAnimation.Play();

		// Would hang an infinitely-looping animation, break out
		if(m_spriteAnimation.m_loop)
			yield break;

        // Waits the animation's Duration, ending early once Skip sets m_skipping.
        yield return StartCoroutine(SkippableWait(m_spriteAnimation.Duration));
        // Reset so the next play waits normally.
        m_skipping = false;
	}

    /// <summary>
    /// Immediately fades to last frame of the animation, or fadeOutTo spriteuv if it's set
    /// </summary>
    public override void SkipPostPlay()
    {
        // Skipping after play still forces the end frame and stops any remaining wait.
        Skip();
    }

    /// <summary>
    /// Immediately fades to last frame of the animation, or fadeOutTo spriteuv if it's set
    /// </summary>
    public override void SkipWhilePlaying()
    {
        Skip();
    }

    /// <summary>
    /// Immediately fades to last frame of the animation, or fadeOutTo spriteuv if it's set
    /// </summary>
    public override Coroutine Skip()
    {
        m_spriteAnimation.Stop();
        m_skipping = true;
        // A null m_fadeOutTo falls back to the last sprite in the sequence, which therefore must
        // not be empty.
        m_spriteAnimation.GetComponent<Sprite>().SetSpriteUV(m_fadeOutTo != null ? m_fadeOutTo : m_spriteAnimation.m_sequence.sprites[m_spriteAnimation.m_sequence.sprites.Length - 1]);
        return null;
    }

    protected IEnumerator SkippableWait(float duration)
    {
        float endTime = Time.time + duration;
        while (Time.time < endTime && !m_skipping) yield return 0;

        yield break;
    }
}
