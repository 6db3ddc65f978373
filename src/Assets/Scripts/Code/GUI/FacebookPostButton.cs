/*
 * Provides a GUI button whose readiness for managed input comes from a MetaState controller.
 * SyncToMetaState has the controller fill the per-state m_info array, and WantsInput reads the
 * entry for the controller's current state. A managed input release runs Post. While
 * m_waitingForLogin is set, RetryPost runs Post once more, and CancelRetry drops that pending
 * retry.
 */
using UnityEngine;

public class FacebookPostButton : MonoBehaviour, IManagedInput, IMetaStateControlled
{
    [Localizable]
    public const string kInternetUnreachableErrorHeader = "Unable to connect";
    [Localizable]
    public const string kInternetUnreachableErrorBody = "No internet connection found.";
    [Localizable]
    public const string kOkKey = "Ok";

    [SerializeField]
    protected TaggedText m_urlName;
    [SerializeField]
    protected string m_url = string.Empty;
    [SerializeField]
    protected string m_imageUrl = string.Empty;
    [SerializeField]
    protected TaggedText m_imageCaption;

    [HideInInspector]
    public LinkedBool[] m_info = new LinkedBool[0];

    protected MetaState m_controller;
    protected bool m_waitingForLogin = false;

    public MetaState Controller
    {
		// The lookup runs on every access while editing outside play mode, so a changed parent in
		// the editor is picked up. In play mode it runs only while the cached controller is null.
		get
		{
			// If we are in editor and not playing, try to find the controller based on our parent
			if ((Application.isEditor && !Application.isPlaying) || m_controller == null)
				m_controller = MetaState.FindController(transform);
			return m_controller;
		}
        set { m_controller = value; }
    }

    protected void OnEnable()
    {
    }

    protected void OnDisable()
    {
    }

    protected void Reset()
    {
        m_info = new LinkedBool[0];
        // The array is emptied first so the controller rebuilds it from scratch through
        // StandardSync.
        SyncToMetaState();
    }

    public void OnMetaStateChange()
    {
    }

    public void SyncToMetaState()
    {
        // m_info is passed by ref, so the controller can replace the array as well as fill it.
        if (Controller != null)
            Controller.StandardSync(this, ref m_info);
    }

    //
    // IManagedInput interface
    //
    public bool OnManagedInputUp()
    {
        Post();
        // The release is always reported as handled, whatever Post does.
        return true;
    }

    public int Priority { get { return 0; } }

    /// <summary>
    /// The array is indexed by the controller's state number, so m_info needs an entry for every
    /// state the controller can reach. A null controller or a short array throws here.
    /// </summary>
    public bool WantsInput { get { return m_info[Controller.State].val; } }

    protected void Post()
	{

    }

    protected void RetryPost()
	{
        if (m_waitingForLogin)
		{
            // The flag is cleared before Post, so one retry request leads to at most one extra
            // Post.
            m_waitingForLogin = false;
            Post();
        }
    }

    protected void CancelRetry(string error)
	{
        // Clearing the flag makes any later RetryPost a no-op until the flag is set again.
        m_waitingForLogin = false;
    }
}
