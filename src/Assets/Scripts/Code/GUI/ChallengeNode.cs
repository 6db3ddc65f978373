/// <summary>
/// One challenge of the ChallengeGraph: where it is, what it needs, its hint key and its task line.
/// </summary>
public class ChallengeNode
{
    public string Name { get; protected set; }
    public string Location { get; protected set; }
    /// <summary> Localization key of the hint shown for it </summary>
    public string Hint { get; protected set; }
    /// <summary> The text TaskDisplay shows while it is the current challenge </summary>
    public string Task { get; protected set; }
    public string[] m_needs;
    protected string m_doneVariable;

    public ChallengeNode(string[] fields)
    {
        Name = fields[0];
        Location = fields[1];
        m_doneVariable = fields[2];
        Hint = fields[3];
        Task = fields[4];
        m_needs = fields[5].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary> Done once its state variable (a StateBool) is true </summary>
    public bool Done
    {
        get
        {
            StateBool done = StateManager.FindVariable(m_doneVariable) as StateBool;
            return done != null && done.Value;
        }
    }
}
