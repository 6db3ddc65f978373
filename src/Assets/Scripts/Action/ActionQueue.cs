using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Game Building 3 Action Queue
/// 
/// Allows designers to set up a configurable list of timed actions that can be played at
/// a moment's notice. They can also be skipped or stopped midway.
/// </summary>

[AddComponentMenu("Game Building/Action Queue")]
public class ActionQueue : MonoBehaviour, ISkippable
{
	private static ActionQueue m_criticalQueue;	///< The queue that currently holds criticality

	public ActionQueueElement[] m_actions;	///< All of the actions that the queue will play
	public bool m_lockout;						///< Do right shoulder buttons get locked?
	public bool m_skippable;					///< Is the queue skippable?

	public bool m_requiresCritical = false;      ///< Was this queue tagged as having a critical element?
	public string m_error = string.Empty;       ///< Error text, calculated for this queue's critical requirements

	private ActionQueueElement m_currentAction;			///< The action currently being played
	private List<ActionQueueElement> m_pastActions;		///< Actions that have already been played
	private bool m_isPlaying;							///< Is the queue currently running?
	private bool m_registeredSkippable;					///< Was the queue registered with the SkipManager?
	private bool m_skipping;							///< Is the queue currently skipping?
	private ActionQueue m_parent;						///< The queue that started this one, if any
	private Coroutine m_coroutine;						///< The running coroutine of _StartActionQueue
	private HashSet<ActionQueue> m_children = new HashSet<ActionQueue>();	///< Queues started by this one

    /************ Public Functions ************/

	/// <summary>
	/// Asks all currently loaded Action Queues to recalculate their critical status and checks for errors
	/// </summary>
    protected static void AllCheckRequiresCritical()
    {
        Object[] queues = Resources.FindObjectsOfTypeAll(typeof(ActionQueue));
        foreach(Object q in queues)
        {
            ActionQueue queue = (ActionQueue)q;
            queue.CheckRequiresCritical();

            if(queue.m_error != string.Empty)
                Debug.LogError(queue.name + ": " + queue.m_error, queue);
        }
    }

    /// <summary> Calculates whether this Queue contains a critical element or not </summary>
    public bool RequiresCritical { get { return m_requiresCritical; } }

    /// <summary> Determines whether the Queue playing is a critical element </summary>
    public bool IsCritical { get { return m_criticalQueue == this; } }

    private ActionQueue Parent { get { return m_parent; } set { m_parent = value; if (m_parent != null) m_parent.AddChild(this); } }

	/// <summary>
	/// Begins running the Action Queue, playing all contained actions. Also records a reference to the Coroutine
	/// that was returned, as well as its parent, so they can be skipped later if the need arises
	/// </summary>
	/// <returns>The StartCoroutine object of the _StartActionQueue function</returns>
	public Coroutine StartActionQueue()
	{
        return StartActionQueue(null);
    }

    /// <summary>
    /// Begins running the Action Queue, playing all contained actions. Also records a reference to the Coroutine
    /// that was returned, as well as its parent, so they can be skipped later if the need arises
    /// </summary>
    /// <param name="parent"> The ActionQueue that called StartActionQueue, if it exists </param>
    /// <returns>The StartCoroutine object of the _StartActionQueue function</returns>
    public Coroutine StartActionQueue(ActionQueue parent)
	{
        Parent = parent;
        m_children.Clear();
		m_coroutine = StartCoroutine(_StartActionQueue());
		return m_coroutine;
	}

	/// <summary>
	/// Starts all actions, waiting for each one to complete before moving on if the current action is
	/// a waiting action. Usually called from StartActionQueue, but you can call it explicitly if you have
	/// no use for saving references to the coroutine/parent queue
	/// </summary>
	/// <returns>A coroutine enumerator for use in StartCoroutine</returns>
	protected IEnumerator _StartActionQueue()
	{
        // DEBUG - Error checking for criticality
        if (RequiresCritical && !IsCritical) 
        {
            Debug.LogError("Critical-Requiring Action Queue " + name + " started without being Critical. Aborting.");
            yield break;
        }

        // Initialize the queue
		m_isPlaying = true;
		if (m_skippable)
		{
            SkipManager.AddSkippable(this);
			m_registeredSkippable = true;
		}
        if (m_lockout)
        {
            SkippableLockout.Add();
        }

		// Copy the list of actions and start until list is done
		List<ActionQueueElement> queue = new List<ActionQueueElement>(m_actions);
        m_pastActions = new List<ActionQueueElement>();

		while (queue.Count > 0) 
		{
            ActionQueueElement action = m_currentAction = queue[0];
            queue.RemoveAt(0);

            if (m_skipping)
            {
                Coroutine skip = m_currentAction.Skip();
                if(skip != null)
                    yield return skip;
            }
            else
            {
                Coroutine c = action.StartAction();

                if (action.RemovesCritical && IsCritical)
                    m_criticalQueue = null;

                if (action.Waits)
                {
                    yield return c;
                }
            }

            m_pastActions.Add(action);
            queue.InsertRange(0, action.Children);
		}
		
		if(m_isPlaying)
			Cleanup();
	
		yield break;
	}
	
	/// <summary>
	/// ISkippable implementation. Skips the current action being played by calling its skip function,
	/// as well as all future actions in the queue
	/// </summary>
	/// <returns>The StartCoroutine object of the _StartActionQueue function, if it's running, or
	/// the newly created coroutine if it's not</returns>
	public Coroutine Skip()
	{
        return Skip(null);
    }

    /// <summary>
    /// ISkippable implementation. Skips the current action being played by calling its skip function,
    /// as well as all future actions in the queue
    /// </summary>
    /// <param name="parent"> The ActionQueue that called Skip, if it exists </param>
    /// <returns>The StartCoroutine object of the _StartActionQueue function, if it's running, or
    /// the newly created coroutine if it's not</returns>
    public Coroutine Skip(ActionQueue parent)
	{
		m_skipping = true;

		if(m_isPlaying) // Running, but not waiting. Send current action a skip request
        {
            foreach (ActionQueueElement a in m_pastActions)
            {
                a.SkipPostPlay();
            }

            if (m_currentAction != null)
            {
                m_currentAction.SkipWhilePlaying();
            }
            else
            {
                Debug.LogWarning(name + " could not skip current action, it was null");
            }

			return m_coroutine;	// this is the running coroutine - return it as a dummy
		}
		else
		{
			return StartActionQueue(parent);
		}
	}

    /// <summary> Stops all currently skipping action queues. Access point for Hard Reset </summary>
    public void StopSkipping() { if (Parent != null) Parent.StopSkipping(); else StopSkippingRecursive(); }

    /// <summary> Marks this action queue as critical in the current execution context </summary>
    public void MakeCritical() { m_criticalQueue = this; }

    /// <summary> Recalculates whether this ActionQueue contains a critical element </summary>
    public void CheckRequiresCritical()
    {
        bool oldRequiresCritical = m_requiresCritical;
        m_requiresCritical = false;

        m_error = string.Empty;

        ActionCriticality currentCriticality = ActionCriticality.NONE;
        foreach (ActionQueueElement a in m_actions)
        {
            ActionCriticality result = a.CheckCriticality(currentCriticality, new HashSet<ActionQueue>());

            m_error += a.ErrorText;

            if (currentCriticality < result)
                currentCriticality = result;
        }

        m_requiresCritical = currentCriticality != ActionCriticality.NONE;

        if (!oldRequiresCritical && m_requiresCritical)
            AllCheckRequiresCritical();
    }

    /// <summary> Recursively call check criticality on this ActionQueueElement and all of its children </summary>
    public bool RecursiveRequiresCritical(ActionCriticality incoming, HashSet<ActionQueue> visited)
    {
        if (visited.Contains(this))
            return false;
        visited.Add(this);

        ActionCriticality currentCriticality = incoming;
        foreach (ActionQueueElement a in m_actions)
        {
            ActionCriticality result = a.CheckCriticality(currentCriticality, visited);
            
            if (currentCriticality < result)
                currentCriticality = result;

            if (result > ActionCriticality.NONE)
                return true;
        }
        return false;
    }

#if UNITY_EDITOR
	/// <summary>
	/// Instantiates an action and adds it to the list. Useful for implementing editor extensions
	/// </summary>
	/// <param name="actionType">A System.Type representing the action to be instantiated.
	/// Create the Type with System.Type _t_ = typeof(_action_);</param>
	/// <returns></returns>
	public ActionQueueElement AddAction(System.Type actionType)
	{
		// Expand the array by one slot
		ActionQueueElement[] old = m_actions;
		ActionQueueElement[] expanded = new ActionQueueElement[old.Length + 1];
		for (int i = 0; i < expanded.Length - 1; ++i)
		{
			expanded[i] = m_actions[i];
		}
		
		// Instantiate and add into array
		ActionQueueElement newAction = gameObject.AddComponent(actionType) as ActionQueueElement;
		expanded[expanded.Length - 1] = newAction;
		m_actions = expanded;
		
		return newAction;
	}
#endif

	/// <summary>
	/// Releases the lockout and skip registration, resets animations that shouldn't persist
	/// and saves if the queue held criticality
	/// </summary>
	protected void Cleanup()
	{
		if (!m_isPlaying)
			return;

		if (m_lockout)
		{
			SkippableLockout.Subtract();
		}
		if (m_registeredSkippable)
		{
			SkipManager.RemoveSkippable(this);
			m_registeredSkippable = false;
		}

		// Reset animations back to their first frame unless they are set to persist
		for (int i = m_actions.Length - 1; i >= 0; --i)
		{
			PlayAnimationAction anim = m_actions[i] as PlayAnimationAction;
			if (anim == null)
				continue;

			bool persist = m_skipping ? anim.m_persistIfSkipped : anim.m_persistIfNotSkipped;
			if (!persist)
			{
				anim.m_animation.clip = anim.m_clip;
				anim.m_animation.Play();
				anim.m_animation.Rewind();
				anim.m_animation.Sample();
				anim.m_animation.Stop();
			}
		}

		m_isPlaying = false;
		m_skipping = false;
		m_currentAction = null;

		if (IsCritical)
		{
			m_criticalQueue = null;
			if (ProfileManager.CurrentProfile != null)
			{
				Debug.Log("Post AQ Saving! " + name);
				ProfileManager.CurrentProfile.Save();
			}
		}
	}

	/// <summary> Records a queue that was started by this one </summary>
	protected void AddChild(ActionQueue child)
	{
		m_children.Add(child);
	}

	/// <summary> Stops skipping on this queue and every queue it started </summary>
	protected void StopSkippingRecursive()
	{
		Debug.Log(name + " stopped skipping");
		m_skipping = false;
		foreach (ActionQueue child in m_children)
		{
			child.StopSkippingRecursive();
		}
	}

	/// <summary> Releases the lockout and skip registration if the queue is disabled while playing </summary>
	protected void OnDisable()
	{
		if (m_isPlaying && m_lockout)
		{
			if (IsCritical)
				Debug.LogWarning("Left node during Critical ActionQueue " + name + "! Something might've broke!");

			SkippableLockout.Subtract();
		}

		if (m_registeredSkippable)
		{
			Debug.LogWarning("Skippable ActionQueue " + name + "  did not get a chance to clean up after itself");
			SkipManager.RemoveSkippable(this);
			m_registeredSkippable = false;
		}
		m_isPlaying = false;
	}

	/// <summary> Starts the queue off with an empty action list </summary>
	protected void Reset()
	{
		m_actions = new Action[0];
	}
}
