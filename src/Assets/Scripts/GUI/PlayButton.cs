/*
 * Menu entry that starts play. It loads the scene saved in m_profileLocationVar, or m_startScene
 * when that is empty. When the no-profiles option is on and a location is saved, it also offers
 * "New Game", which pushes the "confirmNewGame" state.
 */
using UnityEngine;
using System;

public class PlayButton : MonoBehaviour
{
	[Localizable] public const string kPlayButtonKey = "Play";
	[Localizable] public const string kNewGameButtonKey = "New Game";
	[Localizable] public const string kContinueButtonKey = "Continue";
	
	[SerializeField] protected SystemGUIMenuSignup m_menu;
	
	[SerializeField] protected string m_startScene;
	[SerializeField] protected StateString m_profileLocationVar;
	[SerializeField] protected OptionBool m_noProfilesOption;
	[SerializeField] protected string m_style;
	
	protected virtual void Button() {
		// The "Play" label is used when the option is unset, off, or no location is saved; only
		// the option being on with a saved location gives "Continue".
		bool doDefaultPlay = m_noProfilesOption == null || !m_noProfilesOption.Value || m_profileLocationVar.Value == String.Empty;
		if (GUILayout.Button(LocalText.Get(doDefaultPlay ? kPlayButtonKey : kContinueButtonKey), (GUIStyle) m_style)) {
			// A corrupted current profile goes to EnsureProfilesValid and no scene is loaded.
			if (ProfileManager.CurrentProfile.Corrupted) {
				ProfileManager.EnsureProfilesValid();
			}else{
				// The state stack is reset before the scene load begins.
				SystemGUI.SetStateStack();
				String profileLoc = m_profileLocationVar.Value;
			
				if (profileLoc == String.Empty) {
					SceneLoader.LoadSceneThroughBlack(m_startScene);
				} else {
					SceneLoader.LoadSceneThroughBlack(profileLoc);				
				}
			}	
		}
		
		if (m_noProfilesOption && m_noProfilesOption.Value && m_profileLocationVar.Value != String.Empty) {
			if (GUILayout.Button(LocalText.Get(kNewGameButtonKey))) {
				SystemGUI.PushState("confirmNewGame");
			}
		}	
	}
	
	protected void Awake() {
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}
