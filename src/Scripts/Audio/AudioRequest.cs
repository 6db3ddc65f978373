using UnityEngine;

/// <summary> A wish for music or ambience at a priority; AudioManager plays the highest one until it is cancelled </summary>
public class AudioRequest
{
	public AudioClip m_clip;
	public int m_priority;

	public AudioRequest(AudioClip clip, int priority)
	{
		m_clip = clip;
		m_priority = priority;
	}
}
