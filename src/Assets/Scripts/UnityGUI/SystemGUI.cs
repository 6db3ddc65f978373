using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base GUI controller class.
/// </summary>
/// 
/// A note on resolution:
/// SystemGUI internally works with screen space coordinates. Screens are always 
/// treated as landscape, in the dimensions 1024x768. The gui screen X axis
/// runs from left to right, the Y axis (opposite unity viewport) runs from top to
/// bottom. Physical screen resolutions are adjusted to this screen space with a 
/// transform matrix relative to the gui origin, which may not be the screen origin
/// because of letterboxing.
/// 
/// To draw to a screen position, GUI.matrix AdjustedMatrix must be set. UIs that 
/// exist in world space and move with the camera need to have coordinates for GUI.matrix
/// adjusted for their on-screen size and position with the version of LocalAdjustedMatrix 
/// that takes a transform. GUILayout can be used in an area, but an area must also be 
/// specified. The version of AdjustedRect that takes a transform must also be used to
/// make it seem like the rect is moving with the UI.
[AddComponentMenu("")]
public class SystemGUI : MonoBehaviour
{
    public delegate void OnExitToTitleHandler();
    public static event OnExitToTitleHandler OnExitToTitleCleanup;

    /// <summary>
    /// Set by the first Awake. StartMainMenu, StartInGameMenu and StartFlexibleCenteredBox use it
    /// without a check and need an instance.
    /// </summary>
    protected static SystemGUI s_instance;

    public GUISkin m_guiSkin;
    public float m_guiTransitionDuration;
    public Collider m_inputBlocker;         // invisible collider 1 unit in front of UI plane
	public string m_titleSceneName;
    public string[] m_adModes;              // states in which to advertise on title/pausermenu
	public OptionBool m_noProfilesOption;

    /// <summary>
    /// Lags the stack top: it changes only after a transition's fade-out has run.
    /// </summary>
    protected string m_currentModeDisplayed;
    protected bool m_guiTransitioning;
    protected int m_guiTransitionId;        // incremented on each transition; an older one then stops
    /// <summary>
    /// 1 is fully shown, 0 fully faded.
    /// </summary>
    protected float m_guiFadeParam;
    protected SystemGUIModule[] m_guiModules;
    protected Stack<string> m_stateStack = new Stack<string>();

    /// <summary>
    /// Both spaces are 1024x768. Screen space starts top-left, and world UI space is centred, so
    /// world 0,0 is screen 512,384.
    /// </summary>
    public static readonly Rect NormalScreen = new Rect(0, 0, 1024, 768);
    public static readonly Rect NormalWorld = new Rect(-512, -384, 1024, 768);
    /// <summary>
    /// 1024 / 768, about 1.333.
    /// </summary>
    public static readonly float NormalAspect = NormalScreen.width / NormalScreen.height;

    //
    // Public Static Functions
    //

    public static bool IsOpen
    {
        get
        {
            if (s_instance)
            {
                return s_instance._IsOpen;
            }
            return false;
        }
    }

    /// <summary>
    /// Get a ratio of the physical screen dimentions to the screen space dimensions
    /// </summary>
    public static Vector2 ResolutionRatio
    {
        get
        {
            // Unletterboxed, each axis scales on its own: 2048x1536 gives (2, 2), 1280x720 gives
            // (1.25, 0.9375). Letterboxed, the smaller ratio is used on both axes.
            if (!ScreenLetterboxed)
                return new Vector2(Screen.width / NormalScreen.width, Screen.height / NormalScreen.height);

            float ratio = Mathf.Min(Screen.width / NormalScreen.width, Screen.height / NormalScreen.height);
            return new Vector2(ratio, ratio);
        }
    }

    /// <summary>
    /// Get a ratio of the gui space dimensions to the world space dimensions
    /// </summary>
    public static Vector3 UIWorldSpaceRatio
    {
        // Both spaces are 1024x768, so this is (1, 1, 1).
        get { return new Vector3(NormalScreen.width / NormalWorld.width, NormalScreen.height / NormalWorld.height, 1.0f); }
    }

    /// <summary>
    /// True if the screen is letterboxed and there's a difference between GUIOrigin and the screen origin.
    /// </summary>
    public static bool ScreenLetterboxed
    {
        get
        {
            // While this returns false, GUIOrigin is zero and ResolutionRatio stretches each axis
            // independently.
            return false;
        }
    }

    /// <summary>
    /// Origin of the adjusted screen space in physical pixels from edge of screen.
    /// </summary>
    public static Vector2 GUIOrigin
    {
        get
        {
            // Centres the scaled 1024x768 area. At 1280x720 with ratio 0.9375 the scaled width is
            // 960, giving an origin of (160, 0).
            if (ScreenLetterboxed)
                return (new Vector2(Screen.width, Screen.height)
                        - Vector2.Scale(new Vector2(NormalScreen.width, NormalScreen.height), ResolutionRatio)) / 2.0f;
            return Vector2.zero;
        }
    }

    /// <summary>
    /// A matrix which adjusts GUI and labels to work with the current screen size and letterboxing.
    /// </summary>
    public static Matrix4x4 AdjustedMatrix
    {
        get
        {
            // The Vector2 cast leaves z at 0, so Vector3.forward is added to make the z scale 1
            // instead of flattening the matrix.
            return Matrix4x4.TRS(GUIOrigin, Quaternion.identity, (Vector3)ResolutionRatio + Vector3.forward );
        }
    }

    /// <summary>
    /// A matrix for groups of GUI objects that exist in world space. 
    /// </summary>
    public static Matrix4x4 LocalAdjustedMatrix(Transform t)
    {
        // World y runs up and GUI y runs down, so y is negated before adding half the screen, and
        // z is dropped. Local (100, 50) maps to (612, 334).
        Vector3 adjustedPosition = Vector3.Scale(t.localPosition, UIWorldSpaceRatio);
        adjustedPosition.x += NormalScreen.width / 2.0f;
        adjustedPosition.y = -adjustedPosition.y + NormalScreen.height / 2.0f;
        adjustedPosition.z = 0;

        // Multiplied after AdjustedMatrix, so the transform's position and scale act in 1024x768
        // units before the screen adjustment.
        return AdjustedMatrix * Matrix4x4.TRS(adjustedPosition, Quaternion.identity, t.localScale);
    }

    /// <summary>
    /// A rectangle for GUILayouts in an area for groups of GUI objects that exist in world space.
    /// </summary>
    public static Rect GroupRect(Transform t)
    {
        Vector3 adjustedPosition = Vector3.Scale(t.localPosition, UIWorldSpaceRatio);
        Vector3 scale = t.localScale;

        // Under LocalAdjustedMatrix this rect maps back to the full screen, 0,0 to 1024x768,
        // whatever the transform's position and scale.
        return new Rect((-NormalScreen.width / 2.0f - adjustedPosition.x) / scale.x,
                        (-NormalScreen.height / 2.0f + adjustedPosition.y) / scale.y,
                        NormalScreen.width / scale.x,
                        NormalScreen.height / scale.y);
    }

    /// <summary>
    /// Adjust a rectangle for GUILayouts in an area for GUI objects that exist in world space.
    /// </summary>
    public static Rect AdjustedRect(Transform t, Rect original)
    {
        Vector3 adjustedPosition = Vector3.Scale(t.localPosition, UIWorldSpaceRatio);
        Vector3 scale = t.localScale;
  
        Rect newRect = original;
        // Cancels the GroupRect offset, so inside that group the rect lands at original in the
        // transform's local space.
        newRect.x += (adjustedPosition.x + NormalScreen.width / 2.0f) / scale.x;
        newRect.y += (-adjustedPosition.y + NormalScreen.height / 2.0f ) / scale.y;
        return newRect;
    }

    /// <summary>
    /// Flag to set to notify player in title that profiles are corrupted.
    /// Type: bool
    /// </summary>
    public static bool NotifyProfilesCorrupted { get; set; }

    /// <summary>
    /// Start the main menu.
    /// </summary>
    public static void StartMainMenu()
    {
        s_instance.PushMainMenu();
    }

    /// <summary>
    /// Start the in-game menu.
    /// </summary>
    public static void StartInGameMenu()
    {
        s_instance.PushInGameMenu();
    }

    /// <summary>
    /// Start a flexible box GUILayout of the given width, centered on the normal screen
    /// </summary>
    public static void StartFlexibleCenteredBox(float width)
    {
        // inner flexible box
        GUILayout.BeginArea(CenteredRectFromSize(new Vector2(width, NormalScreen.height)));
        // With the flexible space added in EndFlexibleCenteredBox, this centres the box vertically
        // in a full-height area.
        GUILayout.FlexibleSpace();

        // box
        GUILayout.BeginVertical(s_instance.m_guiSkin.box);
    }

    /// <summary>
    /// End a flexible box GUILayout started with StartFlexibleCenteredBox
    /// </summary>
    public static void EndFlexibleCenteredBox()
    {
        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Get a flush right rectangle for a gui item that is positioned on top of the jammer hud
    /// </summary>
    public static Rect JammerRectFromSize(Vector2 size)
    {
        // Centred, then shifted 400 right; a 100-wide item sits at x 862.
        return new Rect((NormalScreen.width - size.x) / 2.0f + 400.0f,
                       (NormalScreen.height - size.y) / 2.0f,
                       size.x, size.y);
    }

    /// <summary>
    /// Get a centered rectangle for a gui item
    /// </summary>
    public static Rect CenteredRectFromSize(Vector2 size)
    {
        // A 400x300 item gives (312, 234, 400, 300).
        return new Rect((NormalScreen.width - size.x) / 2.0f,
                       (NormalScreen.height - size.y) / 2.0f,
                       size.x, size.y);
    }

    /// <summary>
    /// Preferred method of changing the SystemGUI state. Pushes a new state on top of the current GUI state.
    /// Has no effect if there is no SystemGUI instance.
    /// </summary>
    public static void PushState(string state)
    {
        if (s_instance)
            s_instance._PushState(state);
    }

    /// <summary>
    /// Removes the top state. Has no effect if there is no SystemGUI instance.
    /// </summary>
    public static void PopState()
    {
        if (s_instance)
            s_instance._PopState();
    }

    /// <summary>
    /// Completely sets the stack to newStack, with newStack[newStack.Length - 1] being the topmost
    /// state in the stack. Has no effect if there is no SystemGUI instance.
    /// </summary>
    public static void SetStateStack(params string[] newStack)
    {
        // Replaces the stack; a transition starts only when the new top differs from the displayed
        // mode.
        if (s_instance)
            s_instance._SetStateStack(newStack);
    }

    public static void OnExitToTitle()
    {
        if (OnExitToTitleCleanup != null)
        {
            OnExitToTitleCleanup.Invoke();
        }
    }

    /// <summary>
    /// Returns the name of the topmost state in the stack. Returns null if no SystemGUI instance.
    /// </summary>
    /// <returns>The current GUI state.</returns>
    public static string GetCurrentMode()
    {
        if (s_instance)
        {
            return s_instance.CurrentMode;
        }
        else
        {
            Debug.LogError("No instance of SystemGUI");
            return null;
        }
    }

	/// <summary>
    /// Returns the name of the Title Scene. Returns null if no SystemGUI instance.
    /// </summary>
    /// <returns>The title scene name.</returns>
	public static string GetTitleSceneName()
	{
		if (s_instance) {
			return s_instance.m_titleSceneName;
		} else {
			Debug.LogError("No instance of SystemGUI");
            return null;
		}
	}
	
    protected string CurrentMode
    {
        get
        {
            // Null means no GUI state. PushMainMenu and PushInGameMenu check for it so they do not
            // stack a second menu.
            if (m_stateStack.Count > 0)
                return m_stateStack.Peek();
            else
                return null;
        }
    }

    protected virtual void TransitionTo(string newMode)
    {
        // Ads follow the requested mode at once, not the displayed mode, which changes only after
        // the fade-out.
        StartCoroutine(TransitionToCoroutine(newMode));

        if (BFGLibSettings.EnableBFGLib)
        {
            // show ads only on title screen and in-game menus (and game over screen, see GameGUIManager)
            if (Array.Exists(m_adModes, delegate(string x) { return x == newMode; }))
                BFGLib.ShowAds();
            else 
                BFGLib.HideAds();
        }
    }

    protected virtual bool _IsOpen
    {
        get 
        { 
            // Follows the displayed mode, so the GUI stays open and blocks input during the
            // fade-out after the stack empties.
            return m_currentModeDisplayed != null; 
        }
    }
    protected virtual void PushMainMenu()
    {
        // start cleanup
        StartCoroutine(PushMainMenuCoroutine());
    }

    protected virtual IEnumerator PushMainMenuCoroutine()
    {
        // make sure device has valid sideloaded localization data
        yield return Sideloader.SideloadIfNecessary();

        if (BFGLibSettings.EnableBFGLib)
        {
            // Flurry event to track how often users open the main menu
            BFGLib.FlurryEvent("Opened Main Menu");
        }

        // Load up User Profiles / handle errors that happen here.
        ProfileManager.RefreshProfiles();
        // Runs after sideloading completes. It may already set a stack, in which case "main" is
        // not pushed below.
        ProfileErrorCheck();

        // already open; don't start it again
        if (CurrentMode == null)
            PushState("main");
    }

    protected virtual void PushInGameMenu()
    {
        // not already open
        if (CurrentMode == null)
            PushState("ingame");
    }

    protected virtual IEnumerator TransitionToCoroutine(string newMode)
    {
        // A newer transition raises the ID. This one then stops at its next check and leaves the
        // fade value and the flag to the newer one.
        int transitionId = ++m_guiTransitionId;
        m_guiTransitioning = true;

        // Fades out, swaps the mode, then fades in, taking twice m_guiTransitionDuration. With a
        // duration of 0 both loops are skipped and the swap is immediate.
        for (float i = 0.0f; i < m_guiTransitionDuration; i += Time.deltaTime)
        {
            m_guiFadeParam = Mathf.Lerp(1, 0, i / m_guiTransitionDuration);
            yield return 1;
            if (transitionId != m_guiTransitionId) yield break;
        }

        m_currentModeDisplayed = newMode;

        for (float i = 0.0f; i < m_guiTransitionDuration; i += Time.deltaTime)
        {
            m_guiFadeParam = Mathf.Lerp(0, 1, i / m_guiTransitionDuration);
            yield return 1;
            if (transitionId != m_guiTransitionId) yield break;
        }

        m_guiFadeParam = 1;
        m_guiTransitioning = false;
    }

    protected virtual Color GetGUIColour() 
    {
        if (m_guiTransitioning)
            return new Color(1, 1, 1, m_guiFadeParam * 2);

        return Color.white;
    }

    protected virtual void _PushState(string state)
    {
        m_stateStack.Push(state);
        TransitionTo(state);
    }

    protected virtual void _PopState()
    {
        // Popping an empty stack logs an error and leaves the displayed mode unchanged.
        if (m_stateStack.Count == 0)
        {
            Debug.LogError("Tried to pop empty UI stack");
            return;
        }

        m_stateStack.Pop();

        if (m_stateStack.Count > 0)
        {
            TransitionTo(m_stateStack.Peek());
        }
        else
        {
            // Popping the last state moves to null, which closes the GUI once the fade-out ends.
            TransitionTo(null);
        }
    }

    protected virtual void _SetStateStack(string[] newStack)
    {
        // clear current stack
        m_stateStack.Clear();

        // add new stack
        for (int i = 0; i < newStack.Length; i++)
        {
            // Pushed in array order, so the last element ends on top: {"main", "profiles"} shows
            // "profiles".
            m_stateStack.Push(newStack[i]);
        }

        // Compared with the displayed mode, not the old top, so during a fade-out the same target
        // starts a fresh transition.
        if (m_currentModeDisplayed != CurrentMode)
            TransitionTo(CurrentMode);
    }

    protected virtual void Awake()
    {
        if (s_instance != null)
        {
            Debug.LogWarning("Multiple instances of SystemGUI singleton");
        }
        else
        {
            s_instance = this;
        }
    }

    protected virtual void Start()
    {
        GameSettings.SaveSettings();

        // Grab references to our GUI modules.
        m_guiModules = GetComponentsInChildren<SystemGUIModule>();
    }

    protected virtual void Update()
    {
        // Open menu when escape key is pressed
        if (GameGUIManager.Visible && GameGUIManager.Interactive && !SkippableLockout.Active && Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape opens the in-game menu only while the game GUI is visible and interactive and
            // no lockout is active. Nothing is pushed if a state is already stacked.
            StartInGameMenu();
        }
    }

    protected virtual void OnGUI()
    {
        OnGUI_Predisplay();

        // Make sure there is at least one game module per currently displayed menu
        bool menuOpen = false;
        foreach( SystemGUIModule module in m_guiModules ) {
			// Every module whose ActiveModes lists the displayed mode draws, in child order, so
			// several can draw for one mode.
			if( Array.Exists(module.ActiveModes, delegate(string x) { return x == m_currentModeDisplayed; }) ) {
                module.DrawGUI();
                menuOpen = true;
            }
        }

        // A mode with no module shows a message box, so the open GUI never draws nothing while it
        // blocks input.
        if(!menuOpen && m_currentModeDisplayed != null) {
            // Trap player with text
            StartFlexibleCenteredBox(400.0f);
            GUILayout.Label("Mode " + m_currentModeDisplayed + " has no GUI defined");
            EndFlexibleCenteredBox();
        }
    }

    protected virtual void OnGUI_Predisplay()
    {
        // Runs on every GUI event while a state exists, so profile problems redirect even an open
        // menu.
        if (CurrentMode != null)
        {
            ProfileErrorCheck();
        }

        // open/close 'open' flag, block input when open
        m_inputBlocker.gameObject.active = IsOpen;

        // Skin, enabled state, colour and matrix are set only while open; modules draw after this
        // and inherit them.
        if (IsOpen)
        {
            GUI.skin = m_guiSkin;
            // Controls are disabled for the whole transition, so a click cannot change the state
            // mid-fade.
            GUI.enabled = !m_guiTransitioning;
            // The matrix below moves the GUI up to 10 pixels down as it fades. The shift is
            // applied after AdjustedMatrix, so it is in physical pixels.
            GUI.color = GetGUIColour();

            // transform to screen space
            GUI.matrix = Matrix4x4.TRS(Vector3.up * 10 * (1 - m_guiFadeParam), Quaternion.identity, Vector3.one)
                * AdjustedMatrix;
        }
    }

    /// <summary>
    /// Check for invalid profile states and replace the state stack with the correct state.
    /// </summary>
    protected virtual void ProfileErrorCheck()
    {
        // Checked in priority order: the corruption notice first, then no profiles, then no
        // current profile.
        if (NotifyProfilesCorrupted)
        {
            // The mode checks stop this from resetting the stack on every call once the right
            // screen is up.
            if (CurrentMode != "corruptedProfile")
            {
                SetStateStack(new string[] { "corruptedProfile" });
            }
        }
		else if(ProfileManager.Profiles.Length == 0) 
		{
			if( m_noProfilesOption && m_noProfilesOption.Value == true )
			{
				// With the option set, a profile with an empty name is created without asking for
				// one.
				ProfileManager.CurrentProfile = ProfileManager.CreateProfile(string.Empty);
			}
			else if (CurrentMode != "profiles/createNew") 
			{
				// "main" stays below, so popping the create screen returns to the main menu.
				SetStateStack(new string[] { "main", "profiles/createNew" });
			}
		}
        else if (ProfileManager.CurrentProfile == null)
        {
            // If there is a saved current profile, select it on the gui maanger
            UserProfile last = ProfileManager.GetLastProfile();
            if (last != null)
            {
                // Reselects the last profile without changing the stack.
                ProfileManager.CurrentProfile = last;
            }
            else if (CurrentMode != "profiles")
            {
                SetStateStack(new string[] { "main", "profiles" });
            }
        }
    }

    protected virtual void StackTrace()
    {
        string[] stack = m_stateStack.ToArray();

        string s = string.Empty;
        // ToArray lists the top first, so the loop runs backward to build the text from bottom to
        // top.
        for (int i = stack.Length - 1; i >= 0; i--)
        {
            s = s + " > " + stack[i];
        }

        GUI.Label(new Rect(0, 0, Screen.width, 32), s);
        GUI.Label(new Rect(0, 32, Screen.width, 32), m_currentModeDisplayed ?? "NULL");
    }
}
