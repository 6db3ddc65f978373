using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Starts up a PromptableLauncher which will display a prompt and wait until it's OK'd to launch its action queue.
/// </summary>
[AddComponentMenu("")]
public class PromptLauncherAction : Action 
{
    public PromptableLauncher m_launcherToPrompt;       ///< The PromptableLauncher to prompt

	public override string ActionName { get { return "Prompt Launcher"; } }
    
    public override bool RequiresCritical { get { return false; } }
    /// <summary>
    /// Uses the launchable queues' cached RequiresCritical flags, while CheckCriticality recurses
    /// through them.
    /// </summary>
    public override bool RemovesCritical { get { return CanLaunchCritical(); } }

    public PromptableLauncher LauncherToPrompt { get { return m_launcherToPrompt; } }

	protected override IEnumerator _StartAction() 
	{
        // The ActionQueue on this same GameObject is taken to be the one playing this action.
        ActionQueue parent = gameObject.GetComponent<ActionQueue>();

        // Read before the prompt yields, since criticality can move to the launched queue.
        bool hasCritical = parent.IsCritical;
        if (m_launcherToPrompt.ReadyActionQueue != null)
        {
            bool launchRequiresCritical = m_launcherToPrompt.ReadyActionQueue.RequiresCritical;
            // Criticality is passed on only when this queue holds it and the launched queue needs
            // it. The parent link, used by StopSkipping, is made only when waiting.
            yield return m_launcherToPrompt.Prompt(hasCritical && launchRequiresCritical, Waits ? parent : null);
            // This launched action queue removes critical for us
            if (hasCritical && !launchRequiresCritical && RemovesCritical && ProfileManager.CurrentProfile != null)
            {
                Debug.Log("Crit-removing prompt action saving [Launched AQ noncritical]! " + name);
                ProfileManager.CurrentProfile.Save();
            }
        }
        else if (RemovesCritical && ProfileManager.CurrentProfile != null) // No launched queue found! Are we supposed to remove crit?
        {
            Debug.Log("Crit-removing prompt action saving [No launched AQ]! " + name);
            ProfileManager.CurrentProfile.Save();
        }
	}

    public override Coroutine Skip()
    {
        ActionQueue parent = gameObject.GetComponent<ActionQueue>();
        bool isCrit = parent.IsCritical;

        if (m_launcherToPrompt.ReadyActionQueue != null)
        {
            if (isCrit)
            {
                // Hands criticality over directly, as Prompt would, because Skip starts the queue
                // itself.
                if (m_launcherToPrompt.ReadyActionQueue.RequiresCritical)
                    m_launcherToPrompt.ReadyActionQueue.MakeCritical();
                else if (RemovesCritical && ProfileManager.CurrentProfile != null) // This isn't our action queue that removed crit! We should save here
                {
                    Debug.Log("Crit-removing prompt action saving [Launched AQ noncritical]! " + name);
                    ProfileManager.CurrentProfile.Save();
                }
            }

            // If that queue is not playing, this starts it in skip mode. If it is playing, its
            // running coroutine is returned.
            return m_launcherToPrompt.ReadyActionQueue.Skip(Waits ? parent : null);
        }
        else if (RemovesCritical && ProfileManager.CurrentProfile != null) // No launched queue found! Are we supposed to remove crit?
        {
            Debug.Log("Crit-removing prompt action saving! [No launched AQ] " + name);
            ProfileManager.CurrentProfile.Save();
        }

        return null;
    }

    /// <summary>
    /// A prompt can only have critical changes among the queues it launches
    /// </summary>
    /// <param name="incoming"> The result from ActionCriticality.GetIncomingCriticality </param>
    public override ActionCriticality CheckCriticality(ActionCriticality incoming, System.Collections.Generic.HashSet<ActionQueue> visited)
    {
        ErrorDetected = false;
        ErrorText = string.Empty;

        // Any launchable queue with a critical element makes this action REMOVES, since
        // criticality ends inside the launched queue.
        if (RecursiveRequiresCritical(incoming, visited))
        {
            if (incoming == ActionCriticality.REMOVES)
            {
                ErrorDetected = true;
                ErrorText = "Cannot perform action \"" + ActionName + "\", criticality is removed by a prior action\n";
            }

            return ActionCriticality.REMOVES;
        }

        return ActionCriticality.NONE;
    }

    // Loop over all possible launches, using the highest state reached
    protected bool RecursiveRequiresCritical(ActionCriticality incoming, System.Collections.Generic.HashSet<ActionQueue> visited)
    {
        // No launcher means nothing can be launched.
        if (LauncherToPrompt == null)
            return false;

        // Copied so the caller's set is unchanged. The copy is shared across all launch targets,
        // which stops cycles between queues.
        HashSet<ActionQueue> visitedCopy = new HashSet<ActionQueue>(visited);
        foreach(var a in LauncherToPrompt.LaunchesQueues())
        {
            if (a.RecursiveRequiresCritical(incoming, visitedCopy))
                return true;
        }

        return false;
    }

    // Does any queue this launcher can start require critical?
    protected bool CanLaunchCritical()
    {
        if (LauncherToPrompt == null)
            return false;

        foreach(ActionQueue queue in LauncherToPrompt.LaunchesQueues())
        {
            if (queue.RequiresCritical)
                return true;
        }
        return false;
    }
}
