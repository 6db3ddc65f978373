using UnityEngine;
using System.Collections.Generic;
using System;

// "hub" object to which other objects can subscribe to receive updates on state change
[AddComponentMenu("Game Building/Meta State")]
public class MetaState : MonoBehaviour, IStateListener
{
    public delegate void StandardSyncMod<T>(T input);

    /// <summary>
    /// This is an index into m_states, not a MetaStateInfo.id. Per-state arrays of controlled
    /// components are indexed with it.
    /// </summary>
    protected int m_state; // index of the object's current state
    protected bool m_initialized;    

    [SerializeField]
    protected MetaStateInfo[] m_states = new MetaStateInfo[1];

    protected List<StateVariable> m_subscribedVars = new List<StateVariable>();

    // things managed by the MetaState
    protected List<IMetaStateControlled> m_controlled = new List<IMetaStateControlled>();

    public static MetaState FindController(Transform t)
    {
        while (t != null)
        {
            MetaState m = t.GetComponent<MetaState>();
            if (m) return m;
            t = t.parent;
        }
        return null;
    }

    public int State
    {
        // Reading State before Start initializes the MetaState, so early callers get an evaluated
        // state.
        get
        {
            if (!m_initialized)
            {
                Initialize();
            }
            return m_state;
        }
    }

    public MetaStateInfo[] States
    {
        get
        {
            return m_states;
        }
        set
        {
            m_states = value;
        }
    }

    public void Reset()
    {
        m_states = new MetaStateInfo[1];
        m_states[0] = new MetaStateInfo(this);
        m_states[0].name = "Default";
        // Every state needs an id unique within this MetaState, because synced arrays are matched
        // on it.
        m_states[0].id = IssueUniqueID();
        Sync();
    }

    // called when any subscribed StateVariable changes value (according to IStateListener)
    public void OnStateChange()
    {
        int preState = State;
        EvaluateState();

        // Controlled components are notified only when the state index actually changes.
        if (State != preState)
        {
            foreach (IMetaStateControlled c in m_controlled)
            {
                c.OnMetaStateChange();
            }
        }
    }

    // determines all controlled's controller and sync calls them
    public void Sync()
    {
        FindControlled();
        foreach (IMetaStateControlled c in m_controlled)
        {
            // The controller is assigned before syncing, so SyncToMetaState uses this MetaState
            // and does not search for one.
            c.Controller = this;
            c.SyncToMetaState();
        }
    }

    // standard algorithm for syncing objects of the given type to the MetaState
    public void StandardSync<T>(UnityEngine.Object obj, ref T[] info) where T : class, IMetaStateLinked, new()
    {
        StandardSync(obj, ref info, null);
    }

    // standard algorithm for syncing objects of the given type to the MetaState,
    // also applying the given mod function after MetaStateInfo generation.
    public void StandardSync<T>(UnityEngine.Object obj, ref T[] info, StandardSyncMod<T> modFunc)
        where T : class, IMetaStateLinked, new()
    {
        // Rebuilds the array in state order, matching entries by id. Entries of removed states are
        // dropped, and missing ones are created, with modFunc applied only to those. Example:
        // state ids [0,2,5] and entries [2,0] give [entry 0, entry 2, new entry 5].
        T[] newInfo = new T[States.Length];
        for (int i = 0; i < States.Length; i++)
        {
            T thisInfo = null;
            // some IComponentInfo, the data which determines what the component should look like
            for (int j = 0; j < info.Length; j++)
            {
                if (info[j].StateID == States[i].id)
                {
                    thisInfo = info[j];
                    break;
                }
            }
            if (thisInfo == null)
            {
                thisInfo = new T();
                thisInfo.StateID = States[i].id;

                if (modFunc != null)
                {
                    modFunc(thisInfo);
                }
            }
            newInfo[i] = thisInfo;
        }
        info = newInfo;
    }

    public int IssueUniqueID()
    {
        int id = 0;
        // Returns the lowest unused id, skipping null slots. Example: ids {0,1,3} give 2.
        while (Array.Exists(States, (MetaStateInfo msi) => (msi != null && msi.id == id)))
        {
            id++;
        }
        return id;
    }

    protected void Start()
    {
        Initialize();
    }

    protected void Initialize()
    {
        if (!m_initialized)
        {
            FindControlled();
            // Set before the notifications below, so State read inside them does not re-enter
            // Initialize.
            m_initialized = true;
            foreach (MetaStateInfo msi in m_states)
            {
                foreach (StateVariableChecker svc in msi.checks)
                {
                    // Each watched variable is remembered so OnDestroy and Refresh can unsubscribe
                    // from it.
                    m_subscribedVars.Add(svc.Relevant());
                    StateManager.Subscribe(svc.Relevant(), this);
                }
            }
            
            EvaluateState();

            // Every controlled component is notified once at startup, even in state 0, so it
            // applies its initial look.
            foreach (IMetaStateControlled c in m_controlled)
            {
                c.OnMetaStateChange();
            }
        }
    }
    
    // cleanup method; if MetaStates are destroyed then this prevents the StateManager from trying
    // to notify them.
    protected void OnDestroy()
    {
        foreach (StateVariable var in m_subscribedVars)
        {
            StateManager.Unsubscribe(var, this);
        }
    }
    
    // locates the calling MetaState's IMetaStateControlled components. should only be called
    // after all necessary GameObject instantiation is done (Start for run-time objects),
    // else they won't be found.
    protected void FindControlled()
    {
        m_controlled.Clear();
        List<Transform> stack = new List<Transform>();
        stack.Add(this.transform);
        while (stack.Count > 0)
        {
            // Depth-first walk with an explicit stack. A child MetaState's node and its whole
            // subtree are skipped.
            Transform searchParent = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            MetaState m = searchParent.GetComponent<MetaState>();
            // don't search within child MetaState objects
            if (m != null && m != this)
            {
                continue;
            }
            Component[] components = searchParent.GetComponents<Component>();
            foreach (Component c in components)
            {
                if (c is IMetaStateControlled)
                {
                    m_controlled.Add(c as IMetaStateControlled);
                }
            }

            foreach (Transform t in searchParent)
            {
                stack.Add(t);
            }
        }
    }

    [ContextMenu("Acquire Ownership")]
    protected void AcquireOwnership()
    {
        foreach (MetaStateInfo msi in States)
        {
            msi.owner = this;
        }
    }

    [ContextMenu("Refresh")]
    protected void Refresh()
    {
        if (!Application.isPlaying)
        {
            Debug.LogWarning("Cannot refresh while game is not playing.");
            return;
        }

        foreach (StateVariable var in m_subscribedVars)
        {
            StateManager.Unsubscribe(var, this);
        }
        // Clearing the flag forces the full initialization again, with fresh subscriptions and a
        // re-evaluation.
        m_initialized = false;
        Initialize();
    }

    // has the MetaState go through its list of states, advancing while the
    // next state's conditions are satisfied (starting from the 0th state)
    private void EvaluateState()
    {
        // States are ordered. Evaluation starts at 0 and advances while the next state's checks
        // all pass, stopping at the first failure even if later states would pass. A state with no
        // checks always passes. Example: checks for state 1 pass, state 2 fail, state 3 pass gives
        // state 1.
        m_state = 0;
        while (m_state < m_states.Length - 1 &&
               Array.TrueForAll(m_states[m_state + 1].checks,
                                (StateVariableChecker svc) => svc.Check()))
        {
            m_state++;
        }
    }
}

// The structures used to record the conditions under which a MetaState goes into a certain state
[System.Serializable]
public class MetaStateInfo
{
    /// <summary>
    /// Stable identity that per-state arrays match on, unlike the array index, which shifts when
    /// states are reordered.
    /// </summary>
    public int id;
    public MetaState owner;
    public StateVariableChecker[] checks;
    public string name = string.Empty;

    public MetaStateInfo(MetaState owner)
    {
        name = string.Empty;
        checks = new StateVariableChecker[0];
        this.owner = owner;
    }
}
