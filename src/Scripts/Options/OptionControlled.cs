/*
 * Derives an Enabled flag from its checkers and tells IOptionControlled components in its subtree
 * when that flag flips. Start subscribes to each checker's option, collects the controlled
 * components, and computes the flag. OnDestroy unsubscribes the same options. Subtrees that carry
 * another OptionControlled are left to that controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game Building/Option Controlled")]
public class OptionControlled : MonoBehaviour, IOptionListener
{
    public OptionChecker[] m_checkers = new OptionChecker[0];
    protected List<IOptionControlled> m_controlled;
    /// <summary>
    /// Starts at t itself and walks up through the parents, returning the nearest controller or
    /// null.
    /// </summary>
    public static OptionControlled FindController(Transform t)
    {
        while (t != null)
        {
            OptionControlled controlled = t.GetComponent<OptionControlled>();
            if (controlled)
            {
                return controlled;
            }
            t = t.parent;
        }
        return null;
    }
    public bool Enabled { get; protected set; }
    public void OnOptionChange()
    {
        bool oldEnable = Enabled;
        // Every checker must pass, and an empty array makes Enabled true.
        Enabled = Array.TrueForAll(m_checkers, x => x.Check());

        // Only a flip notifies. On the first call from Start, Enabled begins false, so a false
        // result sends no notification.
        if (Enabled != oldEnable)
        {
            foreach (IOptionControlled controlled in m_controlled)
            {
                controlled.OnOptionChange();
            }
        }
    }
    /// <summary>
    /// m_controlled must exist before the first OnOptionChange, which iterates it, so
    /// FindControlled runs before the initial evaluation.
    /// </summary>
    protected void Start()
    {
        for (int i = 0; i < m_checkers.Length; i++)
        {
            // A null Relevant is logged and skipped by Subscribe. This requires OptionManager to
            // be Initialized already.
            OptionManager.Subscribe(m_checkers[i].Relevant(), this);
        }

        FindControlled();

        OnOptionChange();
    }
    protected void OnDestroy()
    {
        for (int i = 0; i < m_checkers.Length; i++)
        {
            OptionManager.Unsubscribe(m_checkers[i].Relevant(), this);
        }
    }
    protected void FindControlled()
    {
        m_controlled = new List<IOptionControlled>();
        FindControlledObjects(transform);
    }
    protected void FindControlledObjects(Transform t)
    {
        // Don't search further if it's already accounted for by a controller, unless it's ourself.
        OptionControlled otherController = t.GetComponent<OptionControlled>();
        // Stops at a nested controller, so neither it nor its descendants are collected.
        if (otherController && otherController != this)
        {
            return;
        }

        Component[] comps = t.GetComponents<Component>();
        foreach (Component component in comps)
        {
            // This object's own components are included too.
            if (component is IOptionControlled)
            {
                m_controlled.Add(component as IOptionControlled);
            }
        }
        foreach (Transform child in t)
        {
            FindControlledObjects(child);
        }
    }
}
