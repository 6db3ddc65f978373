using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A MonoBehaviour class that contains any unique data for an element of an Action Queue
/// </summary>
[AddComponentMenu("")]
public abstract class ActionQueueElement : MonoBehaviour {
	// Protected constructor. Can only be called by subclasses
	protected ActionQueueElement() {}

    // For use by custom editors
    public bool m_isEditingDescription;
    public string m_description = string.Empty;
	public bool m_isExpanded = true;

    // For use by criticality checker
    public bool m_errorDetected = false;

    /// <summary> The name of this Action, as displayed in the Action Queue Inspector </summary>
	public virtual string ActionName { get { return "AQ Element"; } }

    /// <summary> Determines whether or not this AQ element requires critical </summary>
    public virtual bool RequiresCritical { get { return false; } }

    /// <summary> Determines whether or not this AQ element removes critical </summary>
    public virtual bool RemovesCritical { get { return false; } }

    /// <summary>
    /// Virtual so subclasses can derive the flag from their own state. CheckCriticality
    /// implementations assign it.
    /// </summary>
    public virtual bool ErrorDetected { get { return m_errorDetected; } set { m_errorDetected = value; } }
    /// <summary>
    /// Concatenated into the queue's error text, so each message should end with a newline. Empty
    /// means no error.
    /// </summary>
    public string ErrorText { get; set; }

    /// <summary> Gets/sets whether this action causes the Action Queue to move on when it is completed </summary>
    public virtual bool Waits { get { return false; } }

    /// <summary> Returns all of this element's children actions </summary>
    public abstract ActionQueueElement[] Children { get; }

	/// <summary> Begins the custom logic that this action defines </summary>
	public abstract Coroutine StartAction();

    /// <summary>
    /// Called on every element already played when the queue is skipped, before the current element
    /// gets SkipWhilePlaying. Non-waiting elements may still be running at that point.
    /// </summary>
    public abstract void SkipPostPlay();

	/// <summary>
	/// The queue may still be yielding on this element's coroutine, so an override should make it
	/// finish promptly.
	/// </summary>
	public abstract void SkipWhilePlaying();

    /// <summary> Called when an ActionQueue reaches an action and is in the process of skipping </summary>
    public abstract Coroutine Skip();

    /// <summary>
    /// Sets whether or not this Action is marked with an error
    /// </summary>
    /// <param name="incoming"> The result from ActionCriticality.GetIncomingCriticality </param>
    public abstract ActionCriticality CheckCriticality(ActionCriticality incoming, HashSet<ActionQueue> visited);
}
