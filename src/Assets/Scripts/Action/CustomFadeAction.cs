using UnityEngine;
using System.Collections;

/// <summary>	
/// Fullscreen fade config action.
/// </summary>
[AddComponentMenu("")]
public class CustomFadeAction : Action
{
	public float m_endAlpha;		///< The target alpha to fade to
	public float m_duration;		///< How long to fade
	public Color m_color;			///< Color to use when fading to endAlpha
	
	public override string ActionName { get { return "Fullscreen Fade"; } }
	
	protected override IEnumerator _StartAction()
	{
		yield return FullscreenFader.FadeCustom(m_endAlpha, m_duration, m_color);
	}

    // Custom Skip Fn required for custom durations
    public override Coroutine Skip()
    {
        // A duration of 0 jumps straight to the target alpha and color instead of fading.
        FullscreenFader.FadeCustom(m_endAlpha, 0, m_color);
        return null;
    }

    /// <summary>
    /// The base version only sets m_skipping, which this action never polls, so this overrides it
    /// to snap the fade as well.
    /// </summary>
    public override void SkipWhilePlaying()
    {
        Skip();
    }
}
