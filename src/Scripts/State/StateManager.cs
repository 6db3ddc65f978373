using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the game's state variables, tells listeners when they change,
/// and saves them with the user profile.
/// </summary>
[AddComponentMenu("")]
public class StateManager : MonoBehaviour, IProfileData
{
    protected static StateManager s_instance;
    protected static Dictionary<StateVariable, List<IStateListener>> s_listeners = new Dictionary<StateVariable, List<IStateListener>>();
    protected static List<IStateListener> s_batched = new List<IStateListener>();
    protected static bool s_batching;

    [SerializeField] protected StateVariable[] m_variables = new StateVariable[0];   // every variable of the game
    [SerializeField] protected StateString m_currentLocationVar;                     // one of m_variables
    protected int m_hoSeed;

    public string FileName
    {
        get { return "state"; }
    }

    /// <summary> The listener hears of the variable's changes; nothing for a blank (null) variable. </summary>
    public static void Subscribe(StateVariable stateVar, IStateListener listener)
    {
        if (stateVar == null)
        {
            return;
        }
        if (!s_listeners.ContainsKey(stateVar))
        {
            s_listeners[stateVar] = new List<IStateListener>();
        }
        if (!s_listeners[stateVar].Contains(listener))
        {
            s_listeners[stateVar].Add(listener);
        }
    }

    public static void Unsubscribe(StateVariable stateVar, IStateListener listener)
    {
        if (stateVar != null && s_listeners.ContainsKey(stateVar))
        {
            s_listeners[stateVar].Remove(listener);
        }
    }

    /// <summary> Tells the variable's listeners it changed; while batching, they hear once at EndBatching. </summary>
    public static void NotifySubscribers(StateVariable stateVar)
    {
        if (!s_listeners.ContainsKey(stateVar))
        {
            return;
        }
        foreach (IStateListener listener in new List<IStateListener>(s_listeners[stateVar]))
        {
            if (!s_batching)
            {
                listener.OnStateChange();
            }
            else if (!s_batched.Contains(listener))
            {
                s_batched.Add(listener);
            }
        }
    }

    public static void StartBatching()
    {
        s_batching = true;
    }

    public static void EndBatching()
    {
        s_batching = false;
        List<IStateListener> batched = new List<IStateListener>(s_batched);
        s_batched.Clear();
        foreach (IStateListener listener in batched)
        {
            listener.OnStateChange();
        }
    }

    /// <summary> The variable of that name, or null. </summary>
    public static StateVariable FindVariable(string name)
    {
        return Array.Find(s_instance.m_variables, v => v.name == name);
    }

    /// <summary> The variable holding the name of the node the profile is at. </summary>
    public static StateString CurrentLocationVar()
    {
        return s_instance.m_currentLocationVar;
    }

    /// <summary> Random seed of the current profile, so each player gets their own hidden object choices. </summary>
    public static int HOSeed()
    {
        return s_instance.m_hoSeed;
    }

    public string[] SaveToStrings()
    {
        string[] lines = new string[m_variables.Length + 1];
        lines[0] = m_hoSeed.ToString();
        for (int i = 0; i < m_variables.Length; i++)
        {
            lines[i + 1] = m_variables[i].name + "\t" + m_variables[i].Serialize();
        }
        return lines;
    }

    /// <summary> Loads saved values; no data means a new game. </summary>
    public void LoadFromStrings(string[] data)
    {
        StartBatching();
        try
        {
            foreach (StateVariable v in m_variables)
            {
                v.Reset();
            }
            m_hoSeed = data.Length > 0 ? int.Parse(data[0]) : UnityEngine.Random.Range(0, int.MaxValue);
            for (int i = 1; i < data.Length; i++)
            {
                int tab = data[i].IndexOf('\t');
                StateVariable v = FindVariable(data[i].Substring(0, tab));
                if (v != null)
                {
                    v.Deserialize(data[i].Substring(tab + 1));
                }
            }
        }
        finally
        {
            EndBatching();
        }
    }

    protected void Awake()
    {
        if (s_instance != null)
        {
            Debug.LogWarning("Multiple instances of StateManager singleton");
        }
        else
        {
            s_instance = this;
            UserProfile.RegisterData(this);
        }
    }
}
