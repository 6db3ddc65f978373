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
}
