/*
 * Draws the notice shown in the "corruptedProfile" GUI state. Pressing Ok clears
 * SystemGUI.NotifyProfilesCorrupted and replaces the state stack according to which profiles
 * remain.
 */
using UnityEngine;

/// <summary>
/// System notification that at least one user profile could not be loaded and was regenerated.
/// </summary>
public class CorruptProfileWindow : SystemGUIModule
{
    [Localizable]
    public const string kCorruptProfileKey = "One or more profiles are corrupted. The corrupted profiles have been lost.";
    [Localizable]
    public const string kOkKey = "Ok";

    [SerializeField]
    protected float m_width;

    public override string[] ActiveModes
    {
        get { return new string[] { "corruptedProfile" }; }
    }

    public override void DrawGUI()
    {
        SystemGUI.StartFlexibleCenteredBox(m_width);

        // Confirmation query
        GUILayout.Label(LocalText.Get(kCorruptProfileKey));

        // Ok
        if (GUILayout.Button(LocalText.Get(kOkKey)))
        {
            // Cleared first, because SystemGUI.ProfileErrorCheck forces the stack back to
            // "corruptedProfile" on each GUI pass while this flag is set.
            SystemGUI.NotifyProfilesCorrupted = false;

            // "main" sits beneath each choice so that popping returns there. "profiles" lets the
            // user pick an existing profile, and "profiles/createNew" is used when none exist.
            if (ProfileManager.CurrentProfile != null)
            {
                SystemGUI.SetStateStack(new string[] { "main" });
            }
            else if (ProfileManager.Profiles.Length > 0)
            {
                SystemGUI.SetStateStack(new string[] { "main", "profiles" });
            }
            else
            {
                SystemGUI.SetStateStack(new string[] { "main", "profiles/createNew" });
            }
        }

        SystemGUI.EndFlexibleCenteredBox();
    }
}
