/// <summary> A text state variable (e.g. the profile's location). </summary>
public class StateString : StateVariable
{
    protected string m_value = string.Empty;

    /// <summary> Writing a value will update subscribers. </summary>
    public string Value
    {
        get { return m_value; }
        set { m_value = value; StateManager.NotifySubscribers(this); }
    }

    public override string Serialize() { return m_value; }

    public override void Deserialize(string s) { Value = s; }

    public override void Reset() { Value = string.Empty; }
}
