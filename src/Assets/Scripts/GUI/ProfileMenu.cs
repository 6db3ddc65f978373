/*
 * Profile picker for the "profiles" mode. Each listed profile gets a select button and a delete
 * button that opens ProfileDeleteWindow. "New Profile" is offered below the profile limit, and
 * Cancel is offered when a profile is current.
 */
using UnityEngine;
using System;

public class ProfileMenu : SystemGUIModule {
	[Localizable] public const string kChooseProfileInstructionsKey = "Choose a Profile";
	[Localizable] public const string kNewProfileKey = "New Profile";
	[Localizable] public const string kCancelKey = "Cancel";
	
	[SerializeField] protected float m_profilesWidth;
	[SerializeField] protected int m_maxProfiles;
	
	public override string[] ActiveModes {
		get { 
			return new String[] {"profiles"};	
		}
	}

	public override void DrawGUI() {
		SystemGUI.StartFlexibleCenteredBox(m_profilesWidth);
		
		GUILayout.Label(LocalText.Get(kChooseProfileInstructionsKey));
		
        UserProfile[] profiles = ProfileManager.Profiles;
        // Lists at most m_maxProfiles; with 5 profiles and a limit of 3, only the first 3 are
        // shown.
        for (int i = 0; i < Mathf.Min(profiles.Length, m_maxProfiles); i++) {
            GUILayout.BeginHorizontal();
			
			if (GUILayout.Button(profiles[i].Name)) {
				ProfileManager.CurrentProfile = profiles[i];			
				SystemGUI.PopState();
			}
			
			// The button has empty text; the "DeleteButton" skin style supplies its look.
			if (GUILayout.Button(String.Empty, "DeleteButton")) {
				ProfileDeleteWindow.ProfileToDelete = profiles[i];
				SystemGUI.PushState("profiles/confirmDelete");
			}
				
			GUILayout.EndHorizontal();
		}

		// At or above the limit, the New Profile button is hidden.
		if (ProfileManager.Profiles.Length < m_maxProfiles) {
			GUILayout.Space(50);
			
			if (GUILayout.Button(LocalText.Get(kNewProfileKey))) {				
				SystemGUI.PushState("profiles/createNew");
			}
		}	
		
		// With no current profile there is no Cancel, so the player must pick or create a profile.
		if (ProfileManager.CurrentProfile != null && GUILayout.Button(LocalText.Get(kCancelKey))) {
			SystemGUI.PopState();
		}
		
		SystemGUI.EndFlexibleCenteredBox();
	}
}
