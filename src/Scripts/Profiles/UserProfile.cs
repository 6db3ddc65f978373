using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A player's saved game: a folder under Paths.GameAppDataPath with one file per registered IProfileData.
/// </summary>
public class UserProfile
{
    public const string kExtension = ".profile";
    protected static Dictionary<string, IProfileData> s_data = new Dictionary<string, IProfileData>();

    public UserProfile(string name)
    {
        Name = name;
    }

    public string Name { get; protected set; }

    /// <summary> Set when the profile's files could not be written or read back. </summary>
    public bool Corrupted { get; protected set; }

    /// <summary> The profile's folder, ending with a separator. </summary>
    public string Folder
    {
        get { return Paths.GameAppDataPath + Name + kExtension + Path.DirectorySeparatorChar; }
    }

    /// <summary> Data saved in every profile, under its FileName. </summary>
    public static void RegisterData(IProfileData data)
    {
        s_data[data.FileName] = data;
    }

    public void Save()
    {
        Run(delegate(IProfileData d, string file) { File.WriteAllLines(file, d.SaveToStrings()); });
    }

    /// <summary> Loads every data; a missing file gives that data's new-game values. </summary>
    public void Load()
    {
        Run(delegate(IProfileData d, string file) { d.LoadFromStrings(File.Exists(file) ? File.ReadAllLines(file) : new string[0]); });
    }

    public void Delete()
    {
        if (Directory.Exists(Folder))
        {
            Directory.Delete(Folder, true);
        }
        ProfileManager.Forget(this);
    }

    protected void Run(Action<IProfileData, string> io)
    {
        try
        {
            foreach (IProfileData d in s_data.Values)
            {
                io(d, Folder + d.FileName);
            }
        }
        catch (Exception e)
        {
            Corrupted = true;
            Debug.LogError("Profile " + Name + " is corrupted: " + e.Message);
        }
    }
}
