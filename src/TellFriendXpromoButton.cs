/*
 * Adds a localized Tell a Friend entry to a signup menu at that menu's draw order, only when
 * m_showOnAndroid is set. Pressing it logs a message and calls xpromo.TellAFriend.
 */
using UnityEngine;

public class TellFriendXpromoButton : MonoBehaviour
{
    [Localizable]
    public const string kSendFriendTellKey = "Tell a Friend";

    [SerializeField]
    protected SystemGUIMenuSignup m_menu;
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
    /// Drawn by the menu during its GUI pass; the body runs only on the frame of the click.
    /// </summary>
    protected void Button()
    {
        if (GUILayout.Button(LocalText.Get(kSendFriendTellKey), m_style))
        {
            Debug.Log("Friends!");
            xpromo.TellAFriend();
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
