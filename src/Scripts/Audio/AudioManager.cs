using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects, and of the music and ambience requested the one with the highest priority, at the player's volumes.
/// </summary>
[AddComponentMenu("")]
public class AudioManager : MonoBehaviour
{
	protected static AudioManager s_instance;
	protected static float s_bgmVolume = 1, s_sfxVolume = 1, s_ambVolume = 1, s_voiceVolume = 1;

	protected List<AudioRequest> m_bgmRequests = new List<AudioRequest>();
	protected List<AudioRequest> m_ambRequests = new List<AudioRequest>();
	protected AudioSource m_bgmSource;
	protected AudioSource m_ambSource;

	public static float BGMVolume { get { return s_bgmVolume; } set { s_bgmVolume = value; } }
	public static float SFXVolume { get { return s_sfxVolume; } set { s_sfxVolume = value; } }
	public static float AmbVolume { get { return s_ambVolume; } set { s_ambVolume = value; } }
	public static float VoiceVolume { get { return s_voiceVolume; } set { s_voiceVolume = value; } }

	/// <summary> The manager, made (and kept across loads) the first time it is needed </summary>
	protected static AudioManager Instance
	{
		get
		{
			if (!s_instance)
			{
				new GameObject("Audio Manager").AddComponent<AudioManager>();
			}
			return s_instance;
		}
	}

	/// <summary> Plays a clip once at SFXVolume; it stops with the scene unless continueOverLevelLoad </summary>
	public static AudioSource PlaySFX(AudioClip clip, bool continueOverLevelLoad = false)
	{
		if (clip == null)
		{
			return null;
		}
		AudioSource source = new GameObject("SFX " + clip.name).AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = s_sfxVolume;
		source.Play();
		if (continueOverLevelLoad)
		{
			DontDestroyOnLoad(source.gameObject);
		}
		Destroy(source.gameObject, clip.length);
		return source;
	}

	/// <summary> Plays one of the clips, picked at random </summary>
	public static AudioSource PlaySFX(AudioClip[] clips, bool continueOverLevelLoad = false)
	{
		return PlaySFX(clips[Random.Range(0, clips.Length)], continueOverLevelLoad);
	}

	/// <summary> Asks for music at a priority; it plays while no higher request is outstanding </summary>
	public static AudioRequest PlayBGM(AudioClip clip, int priority)
	{
		return Request(Instance.m_bgmRequests, clip, priority);
	}

	public static AudioRequest PlayAmb(AudioClip clip, int priority)
	{
		return Request(Instance.m_ambRequests, clip, priority);
	}

	public static void CancelBGM(AudioRequest request)
	{
		if (s_instance) s_instance.m_bgmRequests.Remove(request);
	}

	/// <summary> Cancels a request of that clip </summary>
	public static void CancelBGM(AudioClip clip)
	{
		if (s_instance) Cancel(s_instance.m_bgmRequests, clip);
	}

	public static void CancelAmb(AudioRequest request)
	{
		if (s_instance) s_instance.m_ambRequests.Remove(request);
	}

	public static void CancelAmb(AudioClip clip)
	{
		if (s_instance) Cancel(s_instance.m_ambRequests, clip);
	}

	protected static AudioRequest Request(List<AudioRequest> requests, AudioClip clip, int priority)
	{
		AudioRequest request = new AudioRequest(clip, priority);
		requests.Add(request);
		return request;
	}

	protected static void Cancel(List<AudioRequest> requests, AudioClip clip)
	{
		int index = requests.FindIndex(r => r.m_clip == clip);
		if (index >= 0)
		{
			requests.RemoveAt(index);
		}
	}

	protected void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		m_bgmSource = gameObject.AddComponent<AudioSource>();
		m_bgmSource.loop = true;
		m_ambSource = gameObject.AddComponent<AudioSource>();
		m_ambSource.loop = true;
	}

	/// <summary> Once a frame, so that a scene load's cancel and the next node's request don't restart the same music </summary>
	protected void Update()
	{
		Apply(m_bgmRequests, m_bgmSource, s_bgmVolume);
		Apply(m_ambRequests, m_ambSource, s_ambVolume);
	}

	/// <summary> Plays the latest of the highest-priority requests (nothing if its clip is null) at the volume </summary>
	protected static void Apply(List<AudioRequest> requests, AudioSource source, float volume)
	{
		AudioRequest top = null;
		foreach (AudioRequest request in requests)
		{
			if (top == null || request.m_priority >= top.m_priority)
			{
				top = request;
			}
		}
		source.volume = volume;
		if (top == null || top.m_clip == null)
		{
			source.Stop();
		}
		else if (source.clip != top.m_clip || !source.isPlaying)
		{
			source.clip = top.m_clip;
			source.Play();
		}
	}
}
