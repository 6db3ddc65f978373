/*
 * Adds a localized Story entry to a signup menu at that menu's draw order, but only when
 * m_showOnAndroid is set. Pressing it pops the system GUI state and loads the configured scene
 * through SceneLoader.LoadSceneThroughBlack.
 */
using UnityEngine;

public class StoryButton : MonoBehaviour
{
    [Localizable]
    public const string kStoryButtonKey = "Story";

    [SerializeField]
    protected SystemGUIMenuSignup m_menu;
    [SerializeField]
    protected string m_storyScene;
    [SerializeField]
    protected bool m_showOnDesktop;
    [SerializeField]
    protected bool m_showOnIOS;
    [SerializeField]
    protected bool m_showOnAndroid;
    [SerializeField]
    protected bool m_LORVOZAOnly;
    [SerializeField]
    protected string m_style;

    /// <summary>
    /// Drawn by the menu during its GUI pass; GUILayout.Button returns true only on the click, so
    /// the scene load runs once for each press.
    /// </summary>
    protected void Button()
    {
        if (GUILayout.Button(LocalText.Get(kStoryButtonKey), m_style))
        {
            SystemGUI.PopState();
            SceneLoader.LoadSceneThroughBlack(m_storyScene);
        }
    }

    // Use this for initialization
    protected void Awake()
    {
        if (m_showOnAndroid)
        {
            m_menu.menu.AddButton(new SystemGUIMenu.MenuButtonDrawFunction(this.Button), m_menu.drawOrder);
        }
    }
}
