/*
 * A system GUI module that is active only in the "main" mode. It holds images, link and caption
 * settings, and a flag for a first sign-on post that is in progress, and its drawing and lifecycle
 * hooks are empty. Finishing the post clears that flag and stores the first-post option set at the
 * global layer. The failure handler runs the same path, so a failed post ends exactly as a
 * successful one does.
 */
using UnityEngine;

using P31.P31RestKit;

public class FacebookLoginButton : SystemGUIModule
{

    [Localizable]
    public const string kLoginKey = "Connect";
    [Localizable]
    public const string kLogoutKey = "Logout";

    [SerializeField]
    protected ScriptableRect m_buttonRect;

    [SerializeField]
    protected Texture2D m_loginImage;
    [SerializeField]
    protected Texture2D m_logoutImage;

    [SerializeField]
    protected string m_url = string.Empty;
    [SerializeField]
    protected string m_imageUrl = string.Empty;

    [SerializeField]
    protected TaggedText m_urlName;
    [SerializeField]
    protected TaggedText m_imageCaption;

    [SerializeField]
    protected OptionBool m_firstSignOnPostSentOption;
    [SerializeField]
    protected OptionSet m_firstSignOnPostSentOptionSet;

    protected bool m_sending;

    #region Implementation of SystemGUIModule

    public override string[] ActiveModes
    {
        // A new array is built on every read, so a caller that changes the returned array does not
        // change the modes other readers see.
        get { return new string[] { "main" }; }
    }

    public override void DrawGUI()
    {
       

    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    #endregion

    protected void Update()
    {
    }

    protected void FirstPostSent()
    {
        Debug.Log("First sign-on post sent");
        m_sending = false;
        OptionManager.Add(m_firstSignOnPostSentOptionSet, OptionLayer.Global, false);
    }

    protected void FirstPostFailed(string msg)
    {
        FirstPostSent();
    }

}
