using System.IO;
using UnityEngine;

/// <summary> Where the game keeps its data. </summary>
public static class Paths
{
	/// <summary> The game's data folder (profiles, options, prefs), ending with a separator. </summary>
	public static string GameAppDataPath
	{
		get { return Application.persistentDataPath + Path.DirectorySeparatorChar; }
	}

	/// <summary> The files shipped with the game. </summary>
	public static string StreamingAssetsPath
	{
		get { return Application.streamingAssetsPath; }
	}
}
