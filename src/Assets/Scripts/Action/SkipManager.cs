using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the skippables that are playing; the skip button skips the most recent one.
/// Shows the SkipButton while any is registered.
/// </summary>
public static class SkipManager
{
    private static List<ISkippable> s_skippables = new List<ISkippable>();

    /// <summary> Registers a skippable that has started playing </summary>
    public static void AddSkippable(ISkippable skippable)
    {
        s_skippables.Add(skippable);
        if (s_skippables.Count == 1 && SkipButton.m_instance)
            SkipButton.Show();
    }

    /// <summary> Forgets a skippable that has finished </summary>
    public static void RemoveSkippable(ISkippable skippable)
    {
        if (s_skippables.Remove(skippable) && s_skippables.Count == 0 && SkipButton.m_instance)
            SkipButton.Hide();
    }

    /// <summary> Skips the most recently registered skippable </summary>
    public static void TriggerSkip()
    {
        if (s_skippables.Count > 0)
            s_skippables[s_skippables.Count - 1].Skip();
    }
}
