/*
 * Option assets apply their value through ReEvaluate, which asks OptionManager for the setter of
 * the highest visible set that targets them and runs it. OptionBool notifies subscribers only when
 * its value actually changes.
 */
using UnityEngine;

public abstract class Option : ScriptableObject
{
    public void ReEvaluate()
    {
        OptionSetter setter = OptionManager.GetPrioritySetter(this);
        // If no visible set targets this option, the current value is kept.
        if (setter != null)
        {
            setter.Go();
        }
    }
}
public class OptionBool : Option
{
    public bool Value
    {
        get { return m_value; }
        // Assigning the value it already has is silent, so re-evaluating an unchanged option wakes
        // no listeners.
        set { bool oldValue = m_value; m_value = value; if (oldValue != value) { OptionManager.NotifySubscribers(this); } }
    }
    protected bool m_value;
}
