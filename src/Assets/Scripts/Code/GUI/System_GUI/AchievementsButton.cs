/*
 * Adds an Achievements entry to a system menu in Awake, but only when m_showOnAndroid is set.
 * Choosing it pops the current system GUI state and loads the achievements scene through black.
 */
using UnityEngine;
using P31RestKit;

public class AchievementsButton : MonoBehaviour
{
    [SerializeField]
    protected SystemGUIMenuSignup m_menu;
    [SerializeField]
    protected string m_achievementsScene;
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

    [Localizable]
    public const string kAchievementsButtonKey = "Achievements";

    protected void Button()
    {
        // This is an immediate-mode GUILayout callback, so it runs only during the menu's GUI
        // pass. The caption is localized from the key.
        if (GUILayout.Button(LocalText.Get(kAchievementsButtonKey), m_style))
        {
                // The state is popped before the scene load begins.
                SystemGUI.PopState();
                SceneLoader.LoadSceneThroughBlack(m_achievementsScene);
        }
    }

    protected void Awake()
    {
        if (m_showOnAndroid)
        {
            m_menu.menu.AddButton(Button, m_menu.drawOrder);
        }
    }
}
