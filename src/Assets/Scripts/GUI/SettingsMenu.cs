/*
 * Options screen for the "settings" mode. Awake adds an "Options" button to every menu in m_menus,
 * and that button pushes "settings" so this module's DrawGUI runs. The screen offers music and
 * effects volume sliders, a support link when BFGLib is enabled, and an Ok button that saves the
 * settings and pops back. A faded version label is pinned inside the box's top right.
 */
using UnityEngine;
using System;

public class SettingsMenu : SystemGUIModule {
	[Localizable] public const string kOptionsKey = "Options";
	[Localizable] public const string kMusicVolumeKey = "Music Volume";
	[Localizable] public const string kVoiceVolumeKey = "Voice Volume";
	[Localizable] public const string kEffectsVolumeKey = "Effects Volume";	
	[Localizable] public const string kFullscreenKey = "Fullscreen";	
	[Localizable] public const string kCopyrightKey = "© 2012 Anarchy Enterprises";
	[Localizable] public const string kPellaRaCopyrightKey = "xyzzy";
	[Localizable] public const string kLefthandedKey = "Left-handed Mode";
	[Localizable] public const string kOkKey = "Ok";
	[Localizable] public const string kSupportKey = "Support";
	public const string kAndroidSupportURL = "http://www.publisher-support.example/help/index.html?rn=1873";
	
	[SerializeField] protected float m_width;
	[SerializeField] protected ScriptableRect m_versionRect;	
	[SerializeField] protected SystemGUIMenuSignup[] m_menus;	
	[SerializeField] protected string m_style;

	protected string m_versionString;
	
	public override string[] ActiveModes {
		get { 
			return new string[] {"settings"}; 
		}
	}

	protected string VersionString {
		get {
			if (m_versionString == null) {
				// Built once and cached; for example, a revision of 512 ends the second line with
				// "r512".
				m_versionString = String.Format("{0}\n({1} r{2})", VersionInfo.ProductName, VersionInfo.TargetName, VersionInfo.Revision);
			}

			return m_versionString;
		}
	}

	public void Button() {
		if (GUILayout.Button(LocalText.Get(kOptionsKey), (GUIStyle) m_style)) {
			SystemGUI.PushState("settings");
		}
	}
	
	public override void DrawGUI() {
		SystemGUI.StartFlexibleCenteredBox(m_width);
		
		GUILayout.Label(LocalText.Get(kOptionsKey));

        GUILayout.Space(35);
		GUILayout.Label(LocalText.Get(kMusicVolumeKey));
		AudioManager.BGMVolume = GUILayout.HorizontalSlider(AudioManager.BGMVolume, 0, 1);
		
		GUILayout.Label(LocalText.Get(kEffectsVolumeKey));
		// One slider drives both effects and ambient volume, taking its position from SFXVolume.
		AudioManager.SFXVolume = AudioManager.AmbVolume = GUILayout.HorizontalSlider(AudioManager.SFXVolume, 0, 1);
        GUILayout.Space(20);
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		// RETURNS
		if (BFGLibSettings.EnableBFGLib) {
			if (GUILayout.Button(LocalText.Get(kSupportKey))) {
				BFGLib.ShowSupport();
			}			
		} else {
			// Keeps the box the same height when no support button is drawn.
			GUILayout.Space(35);
		}
		
		if (GUILayout.Button(LocalText.Get(kOkKey))) {
			// Settings are saved before the state is popped.
			GameSettings.SaveSettings();
			SystemGUI.PopState();
		}
		
		GUILayout.EndVertical();
        // After EndVertical, this is the rect of the whole vertical group that was just closed.
        Rect groupBounds = GUILayoutUtility.GetLastRect();


		// m_versionRect.x is an inset from the group's right edge: with the group at x 100 and
		// width 400, and the rect at x 10 and width 120, the label spans 370 to 490.
		Rect versionBounds = new Rect(
			groupBounds.x + groupBounds.width - m_versionRect.x - m_versionRect.width,
			groupBounds.y + m_versionRect.y,
			m_versionRect.width,
			m_versionRect.height);
		
		// A copy, so changing its alignment leaves the skin's shared style untouched.
		GUIStyle RectLabelStyle = new GUIStyle((GUIStyle) "BusinessLabel");
		RectLabelStyle.alignment = TextAnchor.UpperRight;
		Color c = RectLabelStyle.normal.textColor;
		c.a = 0.5f;
		// Uses the style's text color at half alpha, then resets to white so later controls are
		// drawn unfaded.
		GUI.contentColor = c;
		
		GUI.Label(versionBounds, VersionString, RectLabelStyle);
		GUI.contentColor = Color.white;
				
		GUILayout.FlexibleSpace();
		GUILayout.EndArea();
	}
	
	protected void Awake() {
		foreach (SystemGUIMenuSignup menu in m_menus) {
			menu.menu.AddButton(Button, menu.drawOrder);	
		}
	}
}
