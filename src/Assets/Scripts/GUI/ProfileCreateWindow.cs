/*
 * Name-entry screen for a new profile in the "profiles/createNew" mode, with text typed through a
 * native Android keyboard class reached over JNI. Awake starts that keyboard, passing this
 * GameObject's name and "CommitName". The typed text is read back every frame for display, and
 * CommitName stores a submitted name and sets m_acceptName. The next DrawGUI validates the name,
 * creates the profile and Exit returns to "main". OnEnter runs at the top of every DrawGUI and
 * resets the flags once per visit, keyed on m_active.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class ProfileCreateWindow : SystemGUIModule {
	[Localizable] public const string kEnterNameKey = "What is your Name?";
	[Localizable] public const string kNameFailedKey = "Please choose a different name.";
	[Localizable] public const string kOkKey = "Ok";
	[Localizable] public const string kCancelKey = "Cancel";
    protected const string kJavaKeyboardManagerClass = "com.torreno.primate.ForcedKeyboardManager";
    protected static AndroidJavaClass m_javaKeyboardManager;

    [SerializeField] protected float m_newProfileWidth;
	[SerializeField] protected int m_maxNameLength;

	protected bool m_active = false;
	protected string m_typedName = String.Empty;
	protected bool m_acceptName = false;
	protected bool m_invalidNotification = false;
	protected bool m_disallowProfileCreation = false;
	protected bool m_justCreatedFirstProfile = false;
	
	/// <summary>
	/// Created lazily on first use and held in a static field, so every instance shares one Java
	/// class handle.
	/// </summary>
	protected static AndroidJavaClass JavaKeyboardManager {
        get {
            if (m_javaKeyboardManager == null) {
                m_javaKeyboardManager = new AndroidJavaClass(kJavaKeyboardManagerClass);
            }
            return m_javaKeyboardManager;
        }
	}
	
    protected static string AndroidKeyboardText {
        get {
            // Queried from Java on each access, so the label shows the keyboard text every frame
            // it is drawn.
            return JavaKeyboardManager.CallStatic<string>("GetText");
        }		
	}	
	
	public override string[] ActiveModes { 
		get { 
			return new String[] {"profiles/createNew"}; 
		}
	}

	public override void DrawGUI() {
		OnEnter();

		SystemGUI.StartFlexibleCenteredBox(m_newProfileWidth);
		GUILayout.Label(LocalText.Get(kEnterNameKey));
		
		GUILayout.Label(AndroidKeyboardText, GUI.skin.textField, GUILayout.Height(50));

		if (m_invalidNotification) {
			GUILayout.Label(LocalText.Get(kNameFailedKey));
		}
		
		// m_disallowProfileCreation stays true after a success or a cancel until OnEnter re-arms
		// it, so a late commit cannot create a second profile.
		if (m_acceptName && !m_disallowProfileCreation) {
			// Empty and whitespace-only names fail Validate and show the failure label.
			if (Validate(m_typedName)) {
				UserProfile profile = ProfileManager.CreateProfile(m_typedName);
				if (profile == null) {	//	Error creating profile!
					NotifyInvalid();
				} else {
					// A count of one right after creation means this is the first profile; the
					// flag hides Cancel.
					if (ProfileManager.Profiles.Length == 1) {
						m_justCreatedFirstProfile = true;
					}
					
					ProfileManager.CurrentProfile = profile;
					m_invalidNotification = false;
					m_disallowProfileCreation = true;
					m_typedName = String.Empty;
					Exit();
				}			
			} else {
				NotifyInvalid();
			}
		}
		
		// Cancel appears only when some profile exists, so with none the player cannot leave
		// without creating one; the button is not drawn at all when an earlier condition is false.
		if (ProfileManager.Profiles.Length > 0 && !m_justCreatedFirstProfile && GUILayout.Button(LocalText.Get(kCancelKey))) {
			m_disallowProfileCreation = true;
	        JavaKeyboardManager.CallStatic("DismissEntry");
			Exit();
		}
		GUILayout.Space(10);	
		
		GUILayout.EndVertical();
		
		GUILayout.Space(300);
		
		GUILayout.FlexibleSpace();
        GUILayout.EndArea();
		
		// A borderless full-screen button drawn after the layout; tapping anywhere starts a new
		// keyboard entry.
		if (GUI.Button(new Rect(0,0,Screen.width,Screen.height), String.Empty, GUIStyle.none)) {
			Debug.Log("Giant button pushed!");
            JavaKeyboardManager.CallStatic("NewEntry");
		}
		
		// Cleared every frame, so one CommitName is handled in at most one DrawGUI.
		m_acceptName = false;
	}
	
	public void CommitName(String name) {
		m_typedName = name;
		m_acceptName = true;
	}
	
    protected void Awake() {
        JavaKeyboardManager.CallStatic("Start", m_maxNameLength, this.gameObject.name, "CommitName");
	}
	
	protected String LiveSanitize(String s) {
		s = s.Substring(0, Mathf.Min(s.Length, m_maxNameLength));
		if (s == " ") {
			s = String.Empty;
		}
		return s;
	}
	
	protected bool Validate(String s) {
		// The pattern matches empty or all-whitespace strings, so "" and "   " are rejected and "
		// Ann" is accepted.
		return !Regex.IsMatch(s, @"^\s*$");
	}
	
	protected void NotifyInvalid() {
		m_invalidNotification = true;
		// Also requests a fresh keyboard entry so the player can retype.
		m_acceptName = false;
        JavaKeyboardManager.CallStatic("NewEntry");
	}

	protected void OnEnter() {
		// Runs only on the first frame of a visit; if GUI.enabled is false, m_active stays false
		// and the reset is retried on the next frame.
		if (!m_active) {
			m_typedName = String.Empty;
			if (GUI.enabled) {
                JavaKeyboardManager.CallStatic("NewEntry");
				m_disallowProfileCreation = false;
				m_invalidNotification = false;
				m_active = true;	
				m_justCreatedFirstProfile = false;
			}
		}
	}
	
	protected void Exit() {
		// Guarded by m_active, so a second Exit in the same visit does not reset the state stack
		// again.
		if (m_active) {
			m_active = false;
			SystemGUI.SetStateStack("main");
		}
	}
}
