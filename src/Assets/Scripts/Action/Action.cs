using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Written as a MonoBehaviour so that Unity's built-in weird reference stuff works.
/// If a serializable Action instance does have coroutines, just call StartAction() on another MonoBehaviour.
/// </summary>
[AddComponentMenu("")]
public abstract class Action : ActionQueueElement
{
	protected bool m_skipping = false;		///< Flag for cutting the action off

	/// <summary> Can be marked to not stop execution in the ActionQueue </summary>
	public bool m_wait = true;

	/// <summary> Fallback name for actions that don't provide their own </summary>
	public override string ActionName { get { return "Abstract Action"; } }

    /// <summary> Gets whether or not this action causes an ActionQueue to wait </summary>
	public override bool Waits { get { return m_wait; } }

    /// <summary> Returns true if the action always waits, for use in Action Queue inspectors. Will return
    /// the opposite of this value in one parent class, so set to false if the action becomes wait-by-default </summary>
    public virtual bool AlwaysWaits { get { return false; } }

	/// <summary> By default, actions don't have any children. Specific ones overload this </summary>
    public override ActionQueueElement[] Children { get { return new ActionQueueElement[0]; } }

	/// <summary>
	/// Starts the action's unique coroutine
	/// </summary>
	/// <returns>The StartCoroutine result</returns>
	public override Coroutine StartAction()
	{
		// The queue yields on this Coroutine only when Waits is true. Otherwise the action keeps
		// running alongside the elements after it.
		return StartCoroutine(_StartAction());
	}
	
	/// <summary> Coroutine representing the action's unique logic </summary>
	protected virtual IEnumerator _StartAction()
	{
		Debug.LogWarning("Action does not override StartAction");
		yield break;
	}

    /// <summary> Called when the action is skipped after it is no longer being played </summary>
    public override void SkipPostPlay() {}

	/// <summary> Called when the carrying queue is skipped during play. Default is to flag the action
	/// as skipping, which keeps it from waiting or triggering SFX/Visuals. Override to change
	/// this. </summary>
	public override void SkipWhilePlaying()
	{
		// Wait loops in subclasses poll m_skipping, so setting it ends their wait early. Each
		// subclass clears it again once its loop exits.
		m_skipping = true;
	}

    /// <summary>
    /// Called when the carrying queue is skipped during play.
    /// If an action has a minimum duration, rewrite it using this function to immediately end its minimum duration.
    /// </summary>
    public override Coroutine Skip()
    {
        // If we made it to the skip case, we've skipped after the criticality has been removed, but haven't
        // played yet. Play it anyway.
        if (RequiresCritical)
        {
            Debug.LogError("Critical Action does not override Skip()! Playing action normally", this);

            // Set before starting so any wait loop in the override exits at once instead of
            // playing out its full duration.
            m_skipping = true;
            StartAction();
        }

        // A null return lets the skipping queue move on to the next element without yielding.
        return null;
    }

    /// <summary>
    /// By default, the criticality of an action follows RemovesCritical and RequiresCritical.
    /// Override this to change this behavior
    /// </summary>
    /// <param name="incoming"> The result from ActionCriticality.GetIncomingCriticality </param>
    public override ActionCriticality CheckCriticality(ActionCriticality incoming, System.Collections.Generic.HashSet<ActionQueue> visited)
    {
        // Cleared on every pass so an error from an earlier check does not linger after the queue
        // is fixed.
        ErrorDetected = false;
        ErrorText = string.Empty;

        // Action removes critical
        if (RemovesCritical)
        {
            // Critical on top of critical is an error
            if (incoming == ActionCriticality.REMOVES)
            {
                ErrorDetected = true;
                ErrorText = "Cannot perform action \"" + ActionName + "\", criticality is removed by a prior action\n";
            }

            // REMOVES is returned even when in error, so later elements see criticality as gone.
            // An action that both requires and removes takes this branch.
            return ActionCriticality.REMOVES;
        }
        // Action requires critical
        else if (RequiresCritical)
        {
            // If there's an incoming "removes critical", we can't perform this
            if (incoming == ActionCriticality.REMOVES)
            {
                ErrorDetected = true;
                ErrorText = "Cannot perform action \"" + ActionName + "\", criticality is removed by a prior action\n";
            }

            // REQUIRES is returned even in error, so the queue is still flagged as needing
            // criticality.
            return ActionCriticality.REQUIRES;
        }

        return ActionCriticality.NONE;
    }
}
