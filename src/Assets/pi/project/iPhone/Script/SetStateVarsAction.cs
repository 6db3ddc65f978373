/*
 * Applies a batch of state variable setters and, unless it is skipping, sets
 * Appearance.CrossfadeTime to m_crossfadeTime, then waits that long before setting it back to 0.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class SetStateVarsAction : Action
{
    public float m_crossfadeTime;
    public StateVariableSetter[] m_sets;

    public override string ActionName
    {
        get { return "Set State Vars"; }
    }

    public override bool RequiresCritical
    {
        get { return true; }
    }

    protected void Reset()
    {
        m_sets = new StateVariableSetter[0];
        m_crossfadeTime = 0;
    }

    protected override IEnumerator _StartAction()
    {
        StateManager.StartBatching();

        for (int i = 0; i < m_sets.Length; i++)
        {
            m_sets[i].Go();
        }

        if (!m_skipping)
        {
            // CrossfadeTime is assigned before EndBatching and is set back to 0 only after the
            // wait.
            Appearance.CrossfadeTime = m_crossfadeTime;
        }

        StateManager.EndBatching();

        float endTime = Time.time + m_crossfadeTime;
        while (Time.time < endTime && !m_skipping)
        {
            yield return 1;
        }
        Appearance.CrossfadeTime = 0;

        m_skipping = false;
    }

    public override Coroutine Skip()
    {
        m_skipping = true;
        // Skip sets m_skipping and reruns the action: the setters still run, CrossfadeTime is left
        // alone, the wait ends at once, and the flag is cleared at the end.
        return StartAction();
    }
}
