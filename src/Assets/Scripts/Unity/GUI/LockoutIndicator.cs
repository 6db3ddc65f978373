using UnityEngine;

/// <summary>
/// Generic component for objects that should be shown when Lockout is true
/// </summary>
[AddComponentMenu("GUI/Lockout Indicator")]
public class LockoutIndicator : MonoBehaviour, ILockoutWatcher
{
    /// <summary>
    /// Guards Show and Hide so repeated notifications do not toggle the cursor or the renderer
    /// twice.
    /// </summary>
    protected bool m_showing = false;

    public void OnLockoutEnable()
    {
        Show();
    }

    public void OnLockoutDisable()
    {
        Hide();
    }

    protected void Awake()
    {
        // Registered in Awake, so a disabled indicator still receives lockout changes until it is
        // destroyed.
        SkippableLockout.RegisterWatcher(this);
    }

    protected void OnDestroy()
    {
        // Without this the static watcher set keeps a reference to a destroyed component.
        SkippableLockout.DeregisterWatcher(this);
    }

    //
    // Private Methods
    //

    protected void Show()
    {
        if (m_showing)
            return;

        m_showing = true;

        // enable this mesh, disable mouse cursor
        UnityEngine.Screen.showCursor = false;
        renderer.enabled = true;
    }

    protected void Hide()
    {
        if (!m_showing)
            return;

        m_showing = false;

        // enable mouse cursor, disable this mesh
        UnityEngine.Screen.showCursor = true;
        renderer.enabled = false;
    }
}
