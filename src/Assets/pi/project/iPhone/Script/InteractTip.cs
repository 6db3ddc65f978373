using UnityEngine;

/// <summary>
/// Shows a hint icon when the player is idle, drags over this object, or keeps missing taps. It
/// hides the icon when none of these holds or input is suppressed.
/// </summary>
[AddComponentMenu("Game Building/Interact Tip")]
public class InteractTip : MonoBehaviour, IMetaStateControlled
{
    /// <summary>
    /// Times are in seconds: 25 s without input, or 3 missed taps within 3 s, with the frustration
    /// hint held for 5 s.
    /// </summary>
    protected const float m_noInputTimeOut = 25;
    protected const int m_frustrationInputs = 3;
    protected const float m_frustrationTimeOut = 3;
    protected const float m_frustrationUpTime = 5;

    public InteractTipState[] m_info;
    public bool m_useMetaState;

    protected MetaState m_controller;
    protected bool m_active;
    protected GameObject m_icon;
    protected float m_touchTimer;
    protected float m_frustrationExpiryTimer;

    protected bool m_refreshIconPosition;
    protected Vector3 m_oldPosition;

    public MetaState Controller
    {
        get
        {
            if ((Application.isEditor && !Application.isPlaying) || !m_controller)
            {
                m_controller = MetaState.FindController(transform);
            }
            return m_controller;
        }
        set
        {
            m_controller = value;
        }
    }

    public InteractTipState CurrentState
    {
        get
        {
            if (m_useMetaState)
            {
                // Needs m_info synced to the MetaState. Without m_useMetaState only m_info[0],
                // created by Reset, is used.
                return m_info[Controller.State];
            }

            return m_info[0];
        }
    }

    public void OnMetaStateChange()
    {

    }

    public void SyncToMetaState()
    {
        if (m_useMetaState && Controller != null)
        {
            // Entries created for new states start enabled.
            Controller.StandardSync<InteractTipState>(
                this, ref m_info, (InteractTipState its) => { its.enabled = true; });
        }
    }

    protected void Reset()
    {
        m_info = new InteractTipState[1];
        m_info[0] = new InteractTipState();
    }

    protected void Update()
    {
        // Suppression returns before the timers are touched, so they resume from their last
        // values.
        if (IsSuppressed())
        {
            Deactivate();
            return;
        }

        // "Touch" timer: reset unless the finger is dragging over the tip.
        if (!HybridInput.Dragging || HybridInput.LastHovered != gameObject)
        {
            // Any frame without a drag over this object restarts the touch count.
            m_touchTimer = 0;
        }
        else
        {
            m_touchTimer += Time.deltaTime;
        }

        // "Idle" timer. If there's  a long time since any sort of input, activate tip.
        if (Time.time - Mathf.Max(HybridInput.LastInputTime, SkippableLockout.LastLockoutEndTime)
             > m_noInputTimeOut)
        {
            // Idle is measured from the later of the last input and the end of the last lockout.
            // Example: input at 100 s, lockout ended at 120 s, now 146 s gives 26 > 25, so the tip
            // activates.
            Activate();
        }
        else if (m_touchTimer > 0.1f)
        {
            // The drag must have lasted more than 0.1 s over this object.
            Activate();
        }
        else if (HybridInput.RecentInput.FindAll(
                 (InputInfo info) => (!info.hit && Time.time - info.time < m_frustrationTimeOut)
                 ).Count >= m_frustrationInputs)
        {
            // Frustration timer: if many missed hits recently, reset expiry timer.
            Activate();
            // Every frame with enough recent misses restarts the full 5 s hold.
            m_frustrationExpiryTimer = m_frustrationUpTime;
        }
        else if (m_frustrationExpiryTimer > 0)
        {
            // Frustration timer expiry: halt it as soon as there is a hit,
            // otherwise count it down.

            // Note: only the first element in RecentInput is necessarily some sort of 
            // legitimate user input. For example, during a hardware event, 
            // RecentInput[0] might contain the location the user double-tapped at,
            // and each subsequent InputInfo will represent a single input to 
            // Gesture_(In/Out). Only the time of the first input is stored,
            // because it is assumed to be the most recent.

            if (HybridInput.RecentInput.Count > 0 && HybridInput.RecentInput[0].hit)
            {
                // See note above.
                m_frustrationExpiryTimer = 0;
            }
            else
            {
                // Once this reaches 0 or below, the next frame falls through to Deactivate.
                m_frustrationExpiryTimer -= Time.deltaTime;
            }
        }
        else
        {
            // No triggering conditions were matched -- deactivate.
            Deactivate();
        }
    }

    protected void Activate()
    {
        // Does nothing while already active. The icon is spawned once, and its position is
        // recomputed only for a new icon or after the tip moved.
        if (!m_active)
        {
            if (m_icon == null)
            {
                m_icon = InteractTipManager.SpawnIcon(CurrentState.type);
                m_refreshIconPosition = true;
            }
            else if (transform.position != m_oldPosition)
            {
                // tip position has changed since icon's position was last set;
                // update position.
                m_refreshIconPosition = true;
            }
                
            if (m_refreshIconPosition)
            {
                Sprite contSprite = GetComponent<Sprite>();
                MeshCollider contCollider = GetComponent<MeshCollider>();
                float z;

                // Depth bands: z -500 gives -950, z -1500 gives -2010, z -2500 gives -2505. A tip
                // at exactly -1000 falls in the second band.
                if (transform.position.z > -1000)
                    z = -950;
                else if (transform.position.z > -2000)
		    // Hard-coded so that icons on layer -2000 are shown on top of signs
		    // and such on layer -1000.
                    z = -2010;
                else
                    // ...on the same layer otherwise.
                    z = transform.position.z - 5;

                if (contSprite != null && contCollider != null &&
                    contSprite.m_collisionPolygons != null &&
                    contSprite.m_collisionPolygons.Length > 0)
                {
                    // The icon is anchored at the first vertex of the first collision polygon,
                    // converted to world space.
                    Vector2 point = contSprite.m_collisionPolygons[0].points[0];
                    Vector3 pos = transform.TransformPoint(new Vector3(point.x, point.y, 0));
                    m_icon.transform.position = new Vector3(pos.x, pos.y, z);
                }
                else
                {
                    m_icon.transform.position = new Vector3(transform.position.x, transform.position.y, z);
                }
                m_refreshIconPosition = false;
                m_oldPosition = transform.position;
            }

            m_icon.GetComponentInChildren<InteractIcon>().Show();
            m_active = true;
        }
    }

    protected void Deactivate()
    {
        if (m_active)
        {
            // m_icon is set whenever m_active is true, since only Activate sets the flag.
            m_icon.GetComponentInChildren<InteractIcon>().Hide();
            m_active = false;
        }
    }

    protected bool IsSuppressed()
    {
        // Any of these hides the tip, including the current state being disabled.
        return InventoryDisplay.CurrentlySelectedItem != null ||
               SkippableLockout.Active ||
               SystemGUI.IsOpen ||
               Book.Open ||
               !Layer.IsInputLayer(gameObject) ||
               !CurrentState.enabled;
    }
}

// the data used by InteractTip
[System.Serializable]
public class InteractTipState : IMetaStateLinked
{
    public int msiID;
    public InteractionType type;
    public bool enabled = true;

    public int StateID
    {
        get { return msiID; }
        set { msiID = value; }
    }
}
