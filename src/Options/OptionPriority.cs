/*
 * Holds only a serialized array of path strings as a ScriptableObject asset.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class OptionPriority : ScriptableObject
{
	public string[] m_paths;
}
