using UnityEngine;

/// <summary> Something the SkipManager can skip, such as a playing ActionQueue </summary>
public interface ISkippable
{
    /// <summary> Skips whatever is playing; returns the coroutine that finishes the skip, if any </summary>
    Coroutine Skip();
}
