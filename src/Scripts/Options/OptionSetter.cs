/*
 * Pairs a target OptionBool with the value to give it. Go writes that value, which notifies
 * subscribers only on a change. Reset clears the target and sets the value to true.
 */
using System;
using UnityEngine;

[Serializable]
public class OptionSetter
{
    public OptionBool m_bool;
    public bool m_boolValue;
    public OptionSetter(Option option)
    {
        // A non-bool option leaves the target null, so Go does nothing and Relevant returns null.
        m_bool = option as OptionBool;
    }
    public void Go()
    {
        if (m_bool != null)
        {
            m_bool.Value = m_boolValue;
        }
    }
    public Option Relevant()
    {
        if (m_bool != null)
        {
            return m_bool;
        }
        return null;
    }
    public void Reset()
    {
        m_bool = null;
        m_boolValue = true;
    }
}
