/*
 * Greeting panel in the "main" mode that shows the current profile's name, with a "Not you?"
 * button that pushes "profiles" to open ProfileMenu. It draws nothing while the no-profiles option
 * is on.
 */
using UnityEngine;
using System;

public class WelcomeBox : SystemGUIModule {
	[Localizable] public const string kWelcomeKey = "Welcome,";
	[Localizable] public const string kChangeProfileKey = "Not you?";
	
	[SerializeField] protected string m_welcomeWindowStyle;
	[SerializeField] protected OptionBool m_noProfilesOption;
	[SerializeField] protected ScriptableRect m_area;
	
	public override string[] ActiveModes {
		get { 
			return new String[] {"main"}; 
		}
	}

	public override void DrawGUI() {
		if (m_noProfilesOption && m_noProfilesOption.Value) {
			return;
		}
		
		GUILayout.BeginArea(m_area, GUI.skin.GetStyle(m_welcomeWindowStyle));
		
		GUILayout.Label(LocalText.Get(kWelcomeKey));
		if (ProfileManager.CurrentProfile != null) {
			GUILayout.Label(ProfileManager.CurrentProfile.Name);
		} else {
			// Fallback label used when no profile is current; it is not passed through LocalText.
			GUILayout.Label("Player");
		}
		
		if (GUILayout.Button(LocalText.Get(kChangeProfileKey))) {
			SystemGUI.PushState("profiles");
		}
		GUILayout.EndArea();
	}
}
