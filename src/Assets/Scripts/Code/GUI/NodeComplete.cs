/*
 * Drives the node complete badge from state variable checks. Start subscribes to each check's
 * relevant variables and shows or hides the badge without animation. After that, each state change
 * rechecks, and a complete node plays the badge animation.
 */
using UnityEngine;

[AddComponentMenu("Node/Node Complete")]
/// <summary>
/// Watches state variables to see if a node's completed.
/// If it's complete, control notification is turned on.
/// </summary>
public class NodeComplete : MonoBehaviour, IStateListener
{
	public StateVariableChecker[] m_checks = new StateVariableChecker[] { };

	public void OnStateChange()
	{
        CheckStatus(true);
	}

	protected void Start()
	{
		foreach (StateVariableChecker check in m_checks)
			StateManager.Subscribe(check.Relevant(), this);

        // When the node's m_titleInitOnly is set, the badge is left alone until the first state
        // change.
        if (!GetComponent<Node>().m_titleInitOnly)
		    CheckStatus(false);
	}

	protected void Reset()
	{
		m_checks = new StateVariableChecker[] { };
	}

	protected void OnDestroy()
	{
		// This unsubscribes with the same Relevant() results that Start subscribed with.
		foreach (StateVariableChecker check in m_checks)
			StateManager.Unsubscribe(check.Relevant(), this);
	}

	protected void CheckStatus(bool animate)
	{
        // With no checks the badge is hidden, even though TrueForAll would report true for an
        // empty array.
        if (m_checks.Length == 0)
        {
            NodeCompleteBadge.Hide();
            return;
        }

        bool result = System.Array.TrueForAll(m_checks, (StateVariableChecker svc) => svc.Check());

		if (result)
        {
            if (animate)
            {
                NodeCompleteBadge.Animate();
            }
            else
            {
                NodeCompleteBadge.Show();
            }
        }
		else
		{
			NodeCompleteBadge.Hide();
		}
	}
}
