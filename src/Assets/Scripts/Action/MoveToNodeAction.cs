using UnityEngine;
using System.Collections;

/// <summary>
/// Tells the current node to change to a specified new one.
/// </summary>
[AddComponentMenu("")]
public class MoveToNodeAction : Action
{
	public string m_nodeName = string.Empty;	///< Node to shift to
	public bool m_whiteOut = false;				///< Do we whiteout, or no?
	public bool m_noFade = false;				///< Do we skip fading altogether?

	public bool m_useStandardSFX = false;       ///< Do we play the standard transition SFX for this zone?
    public TransitionType m_soundSet;           ///< Dropdown for playing a standard transition set

	public override string ActionName { get { return "Move to Node"; } }

    /// <summary>
    /// With both flags true, CheckCriticality returns REMOVES. The queue also drops its critical
    /// hold right after starting this action.
    /// </summary>
    public override bool RequiresCritical { get { return true; } }
    public override bool RemovesCritical { get { return true; } }

	protected override IEnumerator _StartAction()
	{
        // Play a standardized transition sound
        if (m_useStandardSFX)
        {
            TransitionSounds.Play(m_soundSet);
        }

        float fadeTime;

        // White-out wins over m_noFade when both are set.
        if (m_whiteOut)
		{
            fadeTime = SceneLoader.LoadSceneThroughWhite(m_nodeName);
		}
		else if (m_noFade)
		{
            fadeTime = 0;
            Node.LoadNode(m_nodeName);
		}
		else
		{
            fadeTime = SceneLoader.LoadSceneThroughBlack(m_nodeName);
		}

        // Waits out the fade time reported by the loader, e.g. 0.5 at time 10 ends at 10.5.
        // No-fade gives 0, so the loop ends at once.
        float endTime = Time.time + fadeTime;
        while (Time.time < endTime && !m_skipping) yield return 1;

        // Reset so a later run of this action is not cut short.
        m_skipping = false;
		yield break;
	}

    public override Coroutine Skip()
    {
        // Critical, so just do it
        if (m_whiteOut)
            SceneLoader.LoadSceneThroughWhite(m_nodeName);
        else if(m_noFade)
            Node.LoadNode(m_nodeName);
        else
            SceneLoader.LoadSceneThroughBlack(m_nodeName);

        // The load is fired without waiting for its fade.
        return null;
    }
}
