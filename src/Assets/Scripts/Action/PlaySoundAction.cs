using UnityEngine;
using System.Collections;

/// <summary>
/// Starts an sound clip and waits for it to finish, if it completes
/// The behavior for skipping is configurable, it just stops playing, or fades over 0.2 seconds
/// </summary>
[AddComponentMenu("")]
public class PlaySoundAction : Action
{
    /// <summary>
    /// Fade length in seconds used by FadeOut and by the remaining-time checks.
    /// </summary>
    public const float kDieOffTime = 0.2f;

    public AudioClip m_soundClip = null;		///< Clip to play
	public bool m_dieIfQueueSkipped;			///< Should the sound stop right away if the queue is skipped? Fades over 0.2 seconds if skipped.

    protected AudioSource m_audioSource;
    public bool m_continueOverLevelLoad = true;

    /// <summary>
    /// Defaults new instances to not holding the queue; the serialized inspector value still
    /// applies.
    /// </summary>
    public PlaySoundAction() { m_wait = false; }

	public override string ActionName { get { return "Play Sound"; } }

	protected override IEnumerator _StartAction()
	{
        m_audioSource = AudioManager.PlaySFX(m_soundClip, m_continueOverLevelLoad);

        // The loop keeps the coroutine alive for the clip length, e.g. 3 s, even though the queue
        // usually does not wait on it.
        float endTime = Time.time + m_soundClip.length;
		while (Time.time < endTime && !m_skipping)
		{
            yield return 1;
        }

        m_skipping = false;
    }

    public override void SkipPostPlay()
    {
        // Fades only if more than kDieOffTime remains. A 1.0 s clip at 0.9 s is left to end on its
        // own. A missing or destroyed source is skipped.
        if (m_dieIfQueueSkipped && m_audioSource && m_audioSource.time < m_audioSource.clip.length - kDieOffTime)
        {
            StartCoroutine(FadeOut());
        }
    }

    public override void SkipWhilePlaying()
    {
        m_skipping = true;
        
        // In the rare case that a PlaySoundAction waits, we fade it
        if (Waits && m_dieIfQueueSkipped && m_audioSource && m_audioSource.time < m_audioSource.clip.length - kDieOffTime)
        {
            StartCoroutine(FadeOut());
        }
    }

	/// <summary> Fades out the volume of the sound over the time span configured in the static variable </summary>
	protected IEnumerator FadeOut()
	{
		float originalVolume = m_audioSource.volume;
		float t = 0;
		while (t < kDieOffTime)
		{
			// Checked every frame because the source can be destroyed mid-fade, e.g. by a level
			// load.
			if(m_audioSource)
            	m_audioSource.volume = Mathf.Lerp(originalVolume, 0, Mathf.InverseLerp(0, kDieOffTime, t));
			yield return 0;
			// t advances after the yield, so the first frame keeps the original volume.
			t += Time.deltaTime;
		}
		
		if(m_audioSource)
        	m_audioSource.Stop();
	}
}
