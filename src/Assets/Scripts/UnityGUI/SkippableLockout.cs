using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls lockout during sequences where the user may skip through parts.
/// </summary>
[AddComponentMenu("")]
public class SkippableLockout : MonoBehaviour
{
    private static SkippableLockout m_instance;
    // Counter for overlapping lockouts
    private int m_count;

    /// <summary>
    /// Static, so watchers can register in their own Awake whether or not the instance exists yet.
    /// </summary>
    private static HashSet<ILockoutWatcher> m_watchers = new HashSet<ILockoutWatcher>();

    /// <summary>
    /// The time in seconds when the last lockout finished
    /// </summary>
    public static float LastLockoutEndTime
    {
        get;
        private set;
    }

    /// <summary>
    /// If true then object should sit behind SystemGUI for occlusion
    /// </summary>
    public static bool Active
    {
        get
 		{
			if( m_instance )
				return m_instance.m_count > 0;

			Debug.LogWarning("Skippable lockout instance does not exist");
			return false;
		}
    }

    /// <summary>
    /// Increment lockout counter.
    /// </summary>
    public static void Add()
    {
        // Add assumes the instance exists, while Subtract and Active check for it.
        m_instance.m_count += 1;
        Layer.SetLayerRecursive(m_instance.gameObject, Layer.kDefault);
        // Watchers hear only the 0-to-1 change; nested lockouts only raise the count.
        if (m_instance.m_count == 1)
        {
            foreach (ILockoutWatcher watcher in m_watchers)
            {
                watcher.OnLockoutEnable();
            }
        }
    }

    /// <summary>
    /// Decrement lockout counter. Warns when the count drops below 0.
    /// </summary>
    public static void Subtract()
    {
        if (!m_instance)
            return;
 
        // Each Add needs exactly one Subtract. Layer and watchers switch only at exactly 0, so
        // from -1 an Add gives 0 and sends no enable.
        m_instance.m_count -= 1;
        if (m_instance.m_count == 0)
        {
            Layer.SetLayerRecursive(m_instance.gameObject, Layer.kIgnore);
            // Recorded with Time.time, so it compares with other Time.time readings.
            LastLockoutEndTime = Time.time;
            foreach (ILockoutWatcher watcher in m_watchers)
            {
                watcher.OnLockoutDisable();
            }
        }

        if (m_instance.m_count < 0)
        {
            Debug.LogWarning("Skippable Lockout count dropped below 0");
        }
    }

    /// <summary>
    /// Register an object with this type to be notified when lockout turns on or off.
    /// </summary>
    /// <param name="watcher">Watcher to be registered</param>
    public static void RegisterWatcher(ILockoutWatcher watcher)
    {
        m_watchers.Add(watcher);
    }

    /// <summary>
    /// Deregister a watcher so it never gets notfied again.
    /// </summary>
    /// <param name="watcher">The watcher to deregister.</param>
    public static void DeregisterWatcher(ILockoutWatcher watcher)
    {
        m_watchers.Remove(watcher);
    }

    //
    // Private Methods
    //

    private void Awake()
    {
        if (m_instance != null)
        {
            Debug.LogWarning("Multiple Skippable Lockouts trying to set up");
        }
        else
        {
            m_instance = this;
        }
    }
}
