using UnityEngine;

/// <summary> Plays the standard sound of a scene transition </summary>
[AddComponentMenu("")]
public class TransitionSounds : MonoBehaviour
{
	protected static TransitionSounds s_instance;

	[SerializeField] protected AudioClip[] m_sounds;	///< One per TransitionType, in its order

	/// <summary> Plays the sound of that type, kept over the level load it goes with </summary>
	public static void Play(TransitionType type)
	{
		AudioManager.PlaySFX(s_instance.m_sounds[(int)type], true);
	}

	protected void Awake()
	{
		s_instance = this;
	}
}
