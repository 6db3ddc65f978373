using UnityEngine;

/// <summary> Plays a subtitled voice clip at VoiceVolume and shows each of its lines on this object's OnGUIText during its time </summary>
[AddComponentMenu("")]
[RequireComponent(typeof(OnGUIText))]
public class Subtitles : MonoBehaviour
{
	/// <summary>
	/// The last Subtitles to wake is the one every static call uses.
	/// </summary>
	protected static Subtitles s_instance;

	protected OnGUIText m_text;
	protected AudioSource m_voice;
	protected SubtitledAudio m_current;
	protected float m_startTime;

	public static bool IsPlaying
	{
		get { return s_instance && s_instance.m_current != null; }
	}

	public static void PlaySubtitle(SubtitledAudio subtitle)
	{
		// Stops the previous clip and hides its text before the new one starts.
		HaltSubtitle();
		s_instance.m_current = subtitle;
		s_instance.m_startTime = Time.time;
		s_instance.m_voice.clip = subtitle.clip;
		s_instance.m_voice.volume = AudioManager.VoiceVolume;
		s_instance.m_voice.Play();
	}

	public static void HaltSubtitle()
	{
		if (s_instance)
		{
			s_instance.m_current = null;
			s_instance.m_voice.Stop();
			s_instance.m_text.Visible = false;
		}
	}

	protected void Awake()
	{
		s_instance = this;
		m_text = GetComponent<OnGUIText>();
		m_voice = gameObject.AddComponent<AudioSource>();
	}

	/// <summary> Shows the line of the moment; ends after the last one, or with the clip if there are none </summary>
	protected void Update()
	{
		if (m_current == null)
		{
			return;
		}
		float t = Time.time - m_startTime;
		// Start is inclusive and end exclusive. Between lines the text is hidden, and of
		// overlapping lines the first in the array shows.
		SubtitledAudio.Line line = System.Array.Find(m_current.lines, l => t >= l.startTime && t < l.endTime);
		m_text.Visible = line != null;
		if (line != null)
		{
			m_text.Text = LocalText.Get(line.text);
		}
		// Duration comes from the lines, so the voice is cut at the last line's end even if the
		// clip runs longer.
		if (t >= m_current.Duration)
		{
			HaltSubtitle();
		}
	}
}
