/*
 * Writes to a StateBool or StateInt when Go is called. The constructor casts the given variable to
 * each type and fills the field that matches. Relevant returns the target, preferring the bool,
 * and Reset clears both and restores the default modes.
 */
using UnityEngine;



[System.Serializable]
public class StateVariableSetter
{
    public StateVariableSetter(StateVariable stateVar)
    {
        m_bool = stateVar as StateBool;
        m_int = stateVar as StateInt;
    }

    public void Go()
    {
        if (m_bool != null)
        {
            // Any mode other than SetTrue or SetFalse leaves the value alone.
            switch (m_boolMode)
            {
                case SetBoolMode.SetTrue:
                    m_bool.Value = true;
                    break;

                case SetBoolMode.SetFalse:
                    m_bool.Value = false;
                    break;
            }
        }

        // Checked independently of the bool branch, so if both fields are set in the inspector,
        // both change.
        if (m_int != null)
        {
            switch (m_intMode)
            {
                case SetIntMode.Increment:
                    m_int.Value++;
                    break;

                case SetIntMode.Set:
                    m_int.Value = m_newIntValue;
                    break;
            }
        }
    }

    public StateVariable Relevant()
    {
        if (m_bool != null)
        {
            return m_bool;
        }

        if (m_int != null)
        {
            return m_int;
        }

        return null;
    }

    public void Reset()
    {
        m_bool = null;
        m_int = null;
        m_boolMode = SetBoolMode.SetTrue;
        m_intMode = SetIntMode.Increment;
        m_newIntValue = 0;
    }

    public StateBool m_bool;
    public SetBoolMode m_boolMode;
    public StateInt m_int;
    public SetIntMode m_intMode;
    public int m_newIntValue;
}
