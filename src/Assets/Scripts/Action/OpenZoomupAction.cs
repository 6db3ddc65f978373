using UnityEngine;
using System.Collections;

/// <summary>
/// Tells the Zoomup specified in its inspector to animate in.
/// </summary>
[AddComponentMenu("")]
public class OpenZoomupAction : Action
{
    public Zoomup m_zoomup;              ///< The Zoomup object to use

	public override string ActionName { get { return "Open Zoomup"; } }

    public override bool RequiresCritical { get { return false; } }
    public override bool RemovesCritical { get { return false; } }
	
	protected override IEnumerator _StartAction()
	{
        m_zoomup.Open();

        // Waits for the zoomup's own zoom time. Skipping ends the wait but does not shorten the
        // open animation.
        float endTime = Time.time + m_zoomup.m_zoomTime;
        while (Time.time < endTime && !m_skipping) yield return 1;
        m_skipping = false;

        yield break;
	}

    public override Coroutine Skip()
    {
        // Break concurrent repeated zoomups by setting time in that short window
        float ogTime = m_zoomup.m_zoomTime;
        m_zoomup.m_zoomTime = 0;
        m_zoomup.Open();
        // Restored right away so later plays use the configured time.
        m_zoomup.m_zoomTime = ogTime;

        return null;
    }
}
