using UnityEngine;

/// <summary> Whether the Etcetera plugin's review prompt is used. </summary>
public class EtceteraSettings : BuildSettings<EtceteraSettings>
{
	[SerializeField] protected bool m_reviewEnabled;
	public static bool ReviewEnabled
	{
		get { return Instance.m_reviewEnabled; }
	}
}
