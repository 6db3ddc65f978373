using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Finds, creates and chooses the user profiles kept under Paths.GameAppDataPath.
/// </summary>
public static class ProfileManager
{
    private const string kTestProfileName = "Test";
    private static List<UserProfile> s_profiles = new List<UserProfile>();
    private static List<IProfileDependent> s_dependents = new List<IProfileDependent>();
    private static UserProfile s_current;

    private static string LastProfileFile
    {
        get { return Paths.GameAppDataPath + "lastProfile"; }
    }

    public static UserProfile[] Profiles
    {
        get { return s_profiles.ToArray(); }
    }

    /// <summary> Choosing a profile loads it, remembers it as the last one and resets the dependents. </summary>
    public static UserProfile CurrentProfile
    {
        get { return s_current; }
        set
        {
            s_current = value;
            if (value != null)
            {
                value.Load();
                File.WriteAllText(LastProfileFile, value.Name);
                foreach (IProfileDependent d in s_dependents.ToArray())
                {
                    d.ProfileReset();
                }
            }
        }
    }

    /// <summary> A new profile holding a new game, or null if the name is taken or cannot name a folder. </summary>
    public static UserProfile CreateProfile(string name)
    {
        if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
            || s_profiles.Exists(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)))
        {
            return null;
        }
        UserProfile profile = new UserProfile(name);
        Directory.CreateDirectory(profile.Folder);
        profile.Load();
        profile.Save();
        s_profiles.Add(profile);
        return profile;
    }

    /// <summary> Reads the profiles from disk; corrupted ones are dropped and the player is told. </summary>
    public static void RefreshProfiles()
    {
        List<UserProfile> known = s_profiles;
        s_profiles = new List<UserProfile>();
        string[] folders = Directory.GetDirectories(Paths.GameAppDataPath, "*" + UserProfile.kExtension);
        Array.Sort(folders, StringComparer.Ordinal);
        foreach (string folder in folders)
        {
            string name = Path.GetFileNameWithoutExtension(folder);
            UserProfile profile = known.Find(p => p.Name == name) ?? new UserProfile(name);
            profile.Load();
            if (profile.Corrupted)
            {
                profile.Delete();
                SystemGUI.NotifyProfilesCorrupted = true;
            }
            else
            {
                s_profiles.Add(profile);
            }
        }
        s_current = s_profiles.Contains(s_current) ? s_current : null;
        if (s_current != null)
        {
            s_current.Load();
        }
    }

    public static UserProfile GetLastProfile()
    {
        if (!File.Exists(LastProfileFile))
        {
            return null;
        }
        string name = File.ReadAllText(LastProfileFile);
        return s_profiles.Find(p => p.Name == name);
    }

    /// <summary> Drops corrupted profiles; a corrupted current profile is replaced by a new one of its name. </summary>
    public static void EnsureProfilesValid()
    {
        UserProfile current = s_current;
        foreach (UserProfile profile in s_profiles.ToArray())
        {
            if (profile.Corrupted)
            {
                profile.Delete();
                SystemGUI.NotifyProfilesCorrupted = true;
            }
        }
        if (current != null && current.Corrupted)
        {
            CurrentProfile = CreateProfile(current.Name);
        }
    }

    /// <summary> For scenes started without the title: plays on the testing profile. </summary>
    public static void UseTestProfile()
    {
        RefreshProfiles();
        CurrentProfile = s_profiles.Find(p => p.Name == kTestProfileName) ?? CreateProfile(kTestProfileName);
    }

    public static void RegisterDependent(IProfileDependent dependent)
    {
        s_dependents.Add(dependent);
    }

    /// <summary> Called by UserProfile.Delete. </summary>
    internal static void Forget(UserProfile profile)
    {
        s_profiles.Remove(profile);
        if (s_current == profile)
        {
            s_current = null;
        }
    }
}
