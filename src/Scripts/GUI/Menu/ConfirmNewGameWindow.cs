using UnityEngine;

/// <summary>
/// GUI component for the new game confirmation screen.
/// </summary>
public class ConfirmNewGameWindow : SystemGUIModule
{
    [Localizable]
    public const string kDeleteQueryKey = "Are you sure you want to start a new game?\nThe current story progress will be lost.";
    [Localizable]
    public const string kDeleteConfirmKey = "Yes";
    [Localizable]
    public const string kDeleteCancelKey = "No";

    [SerializeField]
    protected float m_width;
    [SerializeField]
    protected string m_startScene;

    public override string[] ActiveModes
    {
        get { return new string[] { "confirmNewGame" }; }
    }

	public override void DrawGUI()
	{
        SystemGUI.StartFlexibleCenteredBox(m_width);

        // Confirmation query
        GUILayout.Label(LocalText.Get(Stringx.InterpretEscapeStrings(kDeleteQueryKey)));

        // Yes
        if (GUILayout.Button(LocalText.Get(kDeleteConfirmKey)))
        {
            // Delete and create new profile
            if (ProfileManager.CurrentProfile != null)
            {
                // The name is read before Delete, so the new profile keeps it.
                string profileName = ProfileManager.CurrentProfile.Name;
                ProfileManager.CurrentProfile.Delete();
                ProfileManager.CurrentProfile = ProfileManager.CreateProfile(profileName);
            }
            else
            {
                // With no current profile, a new one with an empty name is created.
                ProfileManager.CurrentProfile = ProfileManager.CreateProfile(string.Empty);
            }

            // A corrupted new profile calls EnsureProfilesValid instead. The stack is left as it
            // is and no scene loads.
            if (ProfileManager.CurrentProfile.Corrupted)
            {
                // If ensureprofilesvalid deleted the current profile, then the new profile is going
                // to have been corrupted and deleted. ensureprofilesvalid should catch this and create a 
                // new profile at the end of its call stack.
                ProfileManager.EnsureProfilesValid();
            }
            else
            {
                // Clearing the stack closes the menu before the start scene loads.
                SystemGUI.SetStateStack(new string[] { });
                SceneLoader.LoadSceneThroughBlack(m_startScene);
            }
        }

        // No
        if (GUILayout.Button(LocalText.Get(kDeleteCancelKey)))
        {
            // Returns to whichever state pushed this one.
            SystemGUI.PopState();
        }

        SystemGUI.EndFlexibleCenteredBox();
	}
}
