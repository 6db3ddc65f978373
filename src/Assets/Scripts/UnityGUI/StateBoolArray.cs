using System.Text;
using UnityEngine;

/// <summary>
/// Stores and serializes a bool array. Do not change size of the array manually.
/// </summary>
public class StateBoolArray : StateVariable
{
    protected bool[] m_value = new bool[0];

	/// <summary>
	/// Get and set bools. Writing a value will update subscribers.
	/// </summary>
	public bool[] Value
    {
        // Returns the live array. Writing into its elements does not notify; only assigning Value
        // calls NotifySubscribers.
        get
        { return m_value; }
        set
        { m_value = value; StateManager.NotifySubscribers(this); }
    }

    public override string Serialize()
    {
        StringBuilder sb = new StringBuilder();
        // Space-separated with no trailing separator: {true, false} gives "True False", and an
        // empty array gives an empty string.
        for (int i = 0; i < m_value.Length - 1; i++)
        {
            sb.Append(m_value[i]);
            sb.Append(' ');
        }
        if (m_value.Length > 0)
            sb.Append(m_value[m_value.Length - 1]);
        return sb.ToString();
    }

    public override void Deserialize(string s)
    {
        // Special-cased because Split would give one empty token, which bool.Parse rejects.
        if (s == string.Empty)
        {
            Value = new bool[0];
            return;
        }

        string[] tokens = s.Split(' ');
        bool[] b = new bool[tokens.Length];
        for (int i = 0; i < tokens.Length; i++)
        {
            b[i] = bool.Parse(tokens[i]);
        }
        Value = b;
    }

    public override void Reset()
    {
        Value = new bool[0];
    }
}
