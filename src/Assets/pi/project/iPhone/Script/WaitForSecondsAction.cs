/*
 * Pauses the action queue for m_seconds of game time, ending early on a skip.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class WaitForSecondsAction : Action
{
    public float m_seconds;

    public override string ActionName
    {
        get { return "Wait For Seconds"; }
    }

    public override bool AlwaysWaits
    {
        get { return true; }
    }

    protected override IEnumerator _StartAction()
    {
        float endTime = Time.time + m_seconds;
        while (Time.time < endTime && !m_skipping)
        {
            yield return 1;
        }

        m_skipping = false;
    }

    protected void Reset()
    {
        // Reset turns waiting on, and AlwaysWaits also reports true.
        m_wait = true;
    }
}
