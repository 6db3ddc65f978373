/// <summary> A true/false state variable. </summary>
public class StateBool : StateVariable
{
    protected bool m_value;

    /// <summary> Writing a value will update subscribers. </summary>
    public bool Value
    {
        get { return m_value; }
        set { m_value = value; StateManager.NotifySubscribers(this); }
    }

    public override string Serialize() { return m_value.ToString(); }

    public override void Deserialize(string s) { Value = bool.Parse(s); }

    public override void Reset() { Value = false; }
}
