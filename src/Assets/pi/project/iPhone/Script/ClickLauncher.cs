/*
 * Routes a click release to the highest-priority IManagedInput component on the same GameObject,
 * including itself, and by itself starts the action queue assigned to the current state. OnInputUp
 * offers the release to each component in priority order until one claims it. On every state or
 * option change, UpdateLayer puts the object on its default layer if it is option-enabled and some
 * component wants input, and otherwise on its ignore layer. SyncToMetaState keeps m_queues at one
 * LaunchInfo per MetaState state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[AddComponentMenu("Game Building/Click Launcher")]
public class ClickLauncher : MonoBehaviour, IManagedInput, IMetaStateControlled, IOptionControlled
{
    public LaunchInfo[] m_queues = new LaunchInfo[0];
    public int m_priority;

    protected MetaState m_controller;
    protected OptionControlled m_optionController;
    protected bool m_optionControllerCached;
    /// <summary>
    /// Built on first access, so IManagedInput components added later are not included.
    /// </summary>
    protected List<IManagedInput> m_minions;

    public MetaState Controller
    {
        get
        {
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

    public OptionControlled OptionController
    {
        get
        {
            if (!m_optionController && !m_optionControllerCached)
            {
                m_optionController = OptionControlled.FindController(transform);
                m_optionControllerCached = true;
            }
            return m_optionController;
        }
        set
        {
            m_optionController = value;
            m_optionControllerCached = true;
        }
    }

    public int Priority
    {
        get
        {
            return m_priority;
        }
    }

    public bool WantsInput
    {
        get
        {
            // Indexed by state index; this launcher wants input only in states that have a queue
            // assigned.
            return m_queues[Controller.State].actionQueue != null;
        }
    }

    protected List<IManagedInput> Minions
    {
        get 
        {
            if (m_minions == null)
            {
                m_minions = new List<IManagedInput>();

                foreach (Component c in gameObject.GetComponents(typeof(IManagedInput)))
                {
                    m_minions.Add(c as IManagedInput);
                }

                // b minus a sorts by descending priority. Example: a ClickLauncher at 0 and an
                // ItemClickLauncher at 10 means the item launcher is asked first.
                m_minions.Sort((IManagedInput a, IManagedInput b) => (b.Priority - a.Priority));
            }
            return m_minions;
        }
    }

    protected void Reset()
    {
        m_queues = new LaunchInfo[0];
        SyncToMetaState();
    }

    public void OnMetaStateChange()
    {
        UpdateLayer();
    }

    public void OnOptionChange()
    {
        UpdateLayer();
    }

    public void SyncToMetaState()
    {
        if (Controller != null)
        {
            Controller.StandardSync<LaunchInfo>(this, ref m_queues);
        }
    }

    public void OnInputUp(Vector2 point)
    {
        foreach (IManagedInput minion in Minions)
        {
            // The first component to return true claims the release, and lower-priority components
            // are not asked.
            if (minion.OnManagedInputUp())
            {
                break;
            }
        }
    }

    public bool OnManagedInputUp()
    {
        // This is the only thing run by the ClickLauncher, but it can be
        // shared with things like FirstItemClickLaunchers.
	    ActionQueue aq = m_queues[Controller.State].actionQueue;
        if (aq != null)
        {
	        aq.MakeCritical();
	        aq.StartActionQueue();
	        // Returning true stops OnInputUp's loop; false lets the next component try.
	        return true;
        }
        return false;
    }

    protected void UpdateLayer()
    {
        if (Controller == null)
        {
            Debug.LogWarning(name + " cannot handle callback without MetaState component");
            return;
        }

        // If the option is disabled, the components are not consulted and the object goes to the
        // ignore layer.
        bool wantsInput = (OptionController == null || OptionController.Enabled) &&
                          Minions.Exists((IManagedInput minion) => minion.WantsInput);

        if (wantsInput)
        {
            // Reassigning the layer is this method's only effect, and it runs on every state or
            // option change.
            gameObject.layer = Layer.GetDefault(gameObject);
        }
        else
        {
            gameObject.layer = Layer.GetIgnore(gameObject);
        }
    }
}
