/*
 * Saves the audio volumes and the left-handed touch flag to a key=value text file in the app data
 * folder, and loads them back. SaveSettings rewrites the whole file. LoadSettings applies each
 * recognised, parseable line to AudioManager and HybridInput, and the SFX value also sets the
 * ambient volume.
 */
using UnityEngine;
using System;
using System.IO;
using System.Globalization;

public class GameSettings
{
	public const string sfxVolumeKey = "sfxVolume";
	public const string bgmVolumeKey = "bgmVolume";
	public const string voiceVolumeKey = "voiceVolume";
	public const string lefthandedKey = "lefthanded";
	
	public static string SettingsFilePath
	{
		get
		{
			return Paths.GameAppDataPath + "prefs.ini";
		}
	}

	public static void SaveSettings()
	{
		// File.CreateText truncates any existing file, so each save rewrites every key.
		StreamWriter writer = File.CreateText(SettingsFilePath);
		writer.WriteLine( sfxVolumeKey+"="+AudioManager.SFXVolume.ToString(CultureInfo.InvariantCulture));
		writer.WriteLine( bgmVolumeKey+"="+AudioManager.BGMVolume.ToString(CultureInfo.InvariantCulture));
		writer.WriteLine( voiceVolumeKey+"="+AudioManager.VoiceVolume.ToString(CultureInfo.InvariantCulture));
		// A bool prints as True or False, which bool.TryParse accepts case-insensitively on load.
		writer.WriteLine( lefthandedKey+"="+HybridInput.MirrorTouchscreenOffset);
		writer.Close();
	}

	public static void LoadSettings()
	{
		if (!File.Exists(SettingsFilePath))
		{
			Debug.LogWarning("Could not find prefs.ini, using default settings");
			// Without a file, the volumes default to 0.7 and the left-handed flag keeps its
			// current value.
			AudioManager.SFXVolume = AudioManager.AmbVolume = 0.7f;
			AudioManager.BGMVolume = 0.7f;
			AudioManager.VoiceVolume = 0.7f;
		}
		else
		{
			var reader = File.OpenText(SettingsFilePath);
			while(!reader.EndOfStream) {
				string line = reader.ReadLine();
				string[] pair = line.Split('=');
				// A value that contains '=' splits into more than two parts, so it is rejected
				// here too.
				if (pair.Length!=2)
				{
					Debug.LogWarning("Invalid line in prefs.ini: "+line);
				}
				else
				{
					// Unknown keys fall through silently, and a value that fails to parse leaves
					// the setting as it was.
					switch (pair[0])
					{
						case sfxVolumeKey:
							float sfx;
							if (float.TryParse(pair[1], NumberStyles.Any, CultureInfo.InvariantCulture, out sfx)) {
								AudioManager.SFXVolume = AudioManager.AmbVolume = sfx;
							}
						break;
						case bgmVolumeKey:
							float bgm;
							if (float.TryParse(pair[1], NumberStyles.Any, CultureInfo.InvariantCulture, out bgm)) {
								AudioManager.BGMVolume = bgm;
							}
						break;
						case voiceVolumeKey:
							float voice;
							if (float.TryParse(pair[1], NumberStyles.Any, CultureInfo.InvariantCulture, out voice)) {
								AudioManager.VoiceVolume = voice;
							}
						break;
						case lefthandedKey:
							bool left;
							if (bool.TryParse(pair[1],  out left)) {
								HybridInput.MirrorTouchscreenOffset = left;
							}
						break;
					}
				}
			}
			
			reader.Close();
		}
	}
}
