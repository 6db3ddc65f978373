using UnityEngine;

/// <summary>
/// MonoBehavior for showing the App Store Rating Prompt. 
/// Since this can be triggered from an ad banner there should
/// be an instance running in all scenes child of the ServiceObject
/// (it can't hurt to disable the renderer and GUI when it's not showing).
/// </summary>
[AddComponentMenu("GUI/RatingTeaser")]
public class RatingTeaser : MonoBehaviour
{
    [Localizable]
    public const string kNotNowText = "Not Now";
    [Localizable]
    public const string kRateText = "Rate";

    protected const string kAdapterClass = "com.torreno.primate.BFGLibAdapter";
    protected const string kAdapterMethod = "setCallbackNames";

    /// <summary>
    /// Set by the latest Awake and cleared in OnDestroy; ShowTeaser does nothing while it is null.
    /// </summary>
    protected static RatingTeaser m_instance;

    public TaggedText m_teaserText;
    public GUISkin m_skin;
    public Rect m_boxRect;

    protected bool m_showing;

    //
    // Public Static
    //

    /// <summary>
    /// Show the Rating Teaser prompt GUI.
    /// </summary>
    public static void ShowTeaser()
    {
        if (m_instance)
        {
            // Empties the GUI state stack so no menu draws under the prompt.
            SystemGUI.SetStateStack(new string[0]);
            m_instance.m_showing = true;
            m_instance.renderer.enabled = true;
            BFGLib.FlurryEvent("Rating teaser");
        }
    }

    /// <summary>
    /// Native messages to a GameObject carry one string, so this overload is the target registered
    /// in Awake; the string is ignored.
    /// </summary>
    public static void ShowTeaser(string unused)
    {
        ShowTeaser();
    }

    //
    // Private Methods
    //

    protected void Awake()
    {
        m_instance = this;

        // Register this instance with the BFGLib Unity wrapper's Android Adapter 
        using (AndroidJavaClass aj = new AndroidJavaClass(kAdapterClass))
        {
            // Passes this GameObject's name and the method to call back; renaming either breaks
            // the callback.
            aj.CallStatic(kAdapterMethod, name, "ShowTeaser");
        }
    }

    protected void OnDestroy()
    {
        m_instance = null;
    }

    protected void OnGUI()
    {
        if (!m_showing)
            return;

        GUI.skin = m_skin;
        GUI.matrix = SystemGUI.AdjustedMatrix;

        // Box
        GUILayout.BeginArea(m_boxRect, GUI.skin.box);

        // Text
        GUILayout.Label(LocalText.Get(m_teaserText.text));
        GUILayout.FlexibleSpace();

        // Buttons
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(LocalText.Get(kNotNowText)))
        {
            // Both buttons hide the prompt and return to the main menu; Rate then also requests
            // the rating.
            StopShowing();
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(LocalText.Get(kRateText)))
        {
            StopShowing();
            BFGLib.RateGameImmediately();
        }
        GUILayout.EndHorizontal();

        GUILayout.EndArea();
    }

    protected void StopShowing()
    {
        m_showing = false;
        renderer.enabled = false;
        SystemGUI.StartMainMenu();
    }
}
