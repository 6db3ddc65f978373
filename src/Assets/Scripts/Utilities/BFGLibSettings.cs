using UnityEngine;

/// <summary> Whether the Big Fish Games SDK is used. </summary>
public class BFGLibSettings : BuildSettings<BFGLibSettings>
{
	[SerializeField] protected bool m_enableBFGLib;
	public static bool EnableBFGLib
	{
		get { return Instance.m_enableBFGLib; }
	}
}
