using UnityEngine;

/// <summary>
/// A piece of game progress, saved with the profile by StateManager.
/// </summary>
public abstract class StateVariable : ScriptableObject
{
    /// <summary> The value as one line of text. </summary>
    public abstract string Serialize();

    /// <summary> Sets the value from text written by Serialize. </summary>
    public abstract void Deserialize(string s);

    /// <summary> Back to the value of a new game. </summary>
    public abstract void Reset();
}
