using UnityEngine;

/// <summary> A voice clip and its subtitle lines, each shown from its start to its end time (seconds into the clip) </summary>
public class SubtitledAudio : ScriptableObject
{
	[System.Serializable]
	public class Line
	{
		public string text;		///< Localization key of the line
		public float startTime;
		public float endTime;
	}

	public AudioClip clip;
	public Line[] lines = new Line[0];

	/// <summary> Seconds until the last line ends, or the clip's length if there are no lines </summary>
	public float Duration
	{
		// Takes the last entry's end, so lines must be ordered by end time. With no lines, clip
		// must be set.
		get { return lines.Length > 0 ? lines[lines.Length - 1].endTime : clip.length; }
	}
}
