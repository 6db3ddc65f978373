/// <summary>
/// A condition on one state variable: a StateBool equal to m_boolValue,
/// or a StateInt that has reached at least m_intValue.
/// </summary>
[System.Serializable]
public class StateVariableChecker
{
    public StateBool m_bool;
    public bool m_boolValue = true;
    public StateInt m_int;
    public int m_intValue;

    public bool Check()
    {
        if (m_bool != null)
        {
            return m_bool.Value == m_boolValue;
        }
        if (m_int != null)
        {
            return m_int.Value >= m_intValue;
        }
        return false;
    }

    public StateVariable Relevant()
    {
        if (m_bool != null)
        {
            return m_bool;
        }
        return m_int;
    }
}
