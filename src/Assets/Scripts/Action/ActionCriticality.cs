/// <summary> How an action bears on queue criticality, ordered so that NONE &lt; REQUIRES &lt; REMOVES </summary>
public enum ActionCriticality
{
    NONE,
    REQUIRES,
    REMOVES
}
