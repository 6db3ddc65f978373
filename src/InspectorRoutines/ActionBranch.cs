using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Not an Action and has no coroutine. The queue plays it by inserting Children at the front of its
/// remaining list.
/// </summary>
public class ActionBranch : ActionQueueElement 
{
    public OptionBool m_option;             ///< Option that is checked

    public List<ActionQueueElement> m_trueList = new List<ActionQueueElement>();         ///< Actions to play if option is true
    public List<ActionQueueElement> m_falseList = new List<ActionQueueElement>();        ///< Actions to play if option is false
	
	/// <summary>
	/// Only meaningful after CheckCriticality. Until then both criticality flags read false.
	/// </summary>
	protected ActionCriticality m_maxCriticality = ActionCriticality.NONE;		///< Calculated when CheckCriticality is called

    public override string ActionName { get { return "Action Branch"; } }

    // Saved criticality from CheckCriticality
    public override bool RequiresCritical { get { return m_maxCriticality == ActionCriticality.REQUIRES; } }
    public override bool RemovesCritical { get { return m_maxCriticality == ActionCriticality.REMOVES; } }
    public override bool Waits { get { return false; } }

    /// <summary>
    /// The ActionQueue handles Children specially. This gets whichever child list we're supposed to
    /// play down
    /// </summary>
    public override ActionQueueElement[] Children
    {
        get
        {
            // Read once when the queue reaches the branch. A null option selects the false list.
            // ToArray returns a fresh array each call.
            return m_option != null && m_option.Value ? m_trueList.ToArray() : m_falseList.ToArray();
        }
    }

    public override Coroutine StartAction()
    {
        // Nothing to wait on; the branch's work is done through Children.
        return null;
    }

    public override void SkipPostPlay() {}

    public override void SkipWhilePlaying() {}

    public override Coroutine Skip()
    {
        return null;
    }

    /// <summary>
    /// For branches, we check criticality for both branches and remove the critical if both
    /// branches remove it. Branch requires critical if either branch requires it.
    /// </summary>
    /// <param name="incoming"> The result from ActionCriticality.GetIncomingCriticality </param>
    public override ActionCriticality CheckCriticality(ActionCriticality incoming, System.Collections.Generic.HashSet<ActionQueue> visited)
    {
        // Get the worst case criticality from the true val (lhs)
        ActionCriticality trueCrit = incoming;
        foreach (var a in m_trueList)
        {
            // Each side starts from the same incoming value, so the branches are checked
            // independently.
            ActionCriticality result = a.CheckCriticality(trueCrit, visited);

            // Keeps the highest value reached, by the enum's own ordering.
            if (trueCrit < result)
                trueCrit = result;
        }

        // Get the worst case criticality from the false val (rhs)
        ActionCriticality falseCrit = incoming;
        foreach (var a in m_falseList)
        {
            ActionCriticality result = a.CheckCriticality(falseCrit, visited);

            if (falseCrit < result)
                falseCrit = result;
        }

        // We use the worst value of the branches
        m_maxCriticality = trueCrit > falseCrit ? trueCrit : falseCrit;


        // ERROR CHECKING
        ErrorText = string.Empty;
        foreach (var a in m_trueList)
        {
            ErrorText += a.ErrorText;
        }

        foreach (var a in m_falseList)
        {
            ErrorText += a.ErrorText;
        }

        // With no option the false list is always chosen, so the true actions could never run.
        if(m_trueList.Count > 0 && m_option == null)
        {
            ErrorText += ActionName + " has if-true actions and an empty option slot\n";
        }

        // E.g. true removes, false is NONE: whether criticality ends would depend on the runtime
        // option.
        if(trueCrit != falseCrit && m_maxCriticality == ActionCriticality.REMOVES)
        {
            ErrorText += "Both branches of Action Branch must remove critical if either branch does\n";
        }

        // Child errors alone also mark the branch as in error.
        ErrorDetected = ErrorText != string.Empty;
        return m_maxCriticality;
    }
}
