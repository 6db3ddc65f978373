using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Launches the action queue of its MetaState's current state when code prompts it
/// (a node's first responder, a PromptLauncherAction), rather than on a click.
/// </summary>
[AddComponentMenu("Game Building/Promptable Launcher")]
public class PromptableLauncher : MonoBehaviour, IMetaStateControlled
{
    public LaunchInfo[] m_queues = new LaunchInfo[0];

    protected MetaState m_controller;

    public MetaState Controller
    {
        get
        {
            // Looked up again on every read while editing, so hierarchy changes are seen. In play
            // it is cached once found.
            if ((Application.isEditor && !Application.isPlaying) || !m_controller)
            {
                m_controller = MetaState.FindController(transform);
            }
            return m_controller;
        }
        set
        {
            m_controller = value;
        }
    }

    /// <summary> The queue a prompt would start now, if any </summary>
    public ActionQueue ReadyActionQueue
    {
        // Indexed by the current state, so entries must line up with the MetaState's states. A
        // state past the end throws.
        get { return m_queues[Controller.State].actionQueue; }
    }

    /// <summary> Starts the ready queue, made critical if asked </summary>
    public Coroutine Prompt(bool critical)
    {
        return Prompt(critical, null);
    }

    /// <summary> Starts the ready queue, made critical if asked, as a child of the parent queue </summary>
    public Coroutine Prompt(bool critical, ActionQueue parent)
    {
        ActionQueue aq = ReadyActionQueue;
        // A state with no queue prompts nothing.
        if (aq == null)
            return null;
        // Made critical before it starts.
        if (critical)
            aq.MakeCritical();
        return aq.StartActionQueue(parent);
    }

    /// <summary> Every queue this launcher can start, in any state </summary>
    public List<ActionQueue> LaunchesQueues()
    {
        List<ActionQueue> queues = new List<ActionQueue>();
        foreach (LaunchInfo li in m_queues)
        {
            // States without a queue are left out, so the list may be shorter than m_queues.
            if (li.actionQueue != null)
                queues.Add(li.actionQueue);
        }
        return queues;
    }

    /// <summary> Nothing to follow: ReadyActionQueue reads the state when prompted </summary>
    public void OnMetaStateChange() { }

    public void SyncToMetaState()
    {
        // Without a controller, m_queues is left as it is.
        if (Controller != null)
        {
            Controller.StandardSync<LaunchInfo>(this, ref m_queues);
        }
    }
}
