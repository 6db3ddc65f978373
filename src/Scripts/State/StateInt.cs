/// <summary> A whole-number state variable (counters). </summary>
public class StateInt : StateVariable
{
    protected int m_value;

    /// <summary> Writing a value will update subscribers. </summary>
    public int Value
    {
        get { return m_value; }
        set { m_value = value; StateManager.NotifySubscribers(this); }
    }

    public override string Serialize() { return m_value.ToString(); }

    public override void Deserialize(string s) { Value = int.Parse(s); }

    public override void Reset() { Value = 0; }
}
