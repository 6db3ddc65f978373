/*
 * Plays a subtitled audio clip, then waits for its Duration in game time unless it is skipped.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("")]
public class SubtitleAction : Action
{
    public const float m_annoyingTimeout = 5.0f;

    public SubtitledAudio m_subtitle;
    public bool m_annoying;

    /// <summary>
    /// Starts one timeout in the past, so the first play is never blocked by the timeout.
    /// </summary>
    protected float m_lastPlayed = -m_annoyingTimeout;

    public override string ActionName
    {
        get { return "Play Subtitle"; }
    }

    protected override IEnumerator _StartAction()
    {
        if (m_annoying)
        {
            // Example: a play at 10 seconds of real time blocks a retrigger at 12 seconds, since
            // 12 is less than 15; any subtitle already playing also blocks it.
            if (Time.realtimeSinceStartup < m_lastPlayed + m_annoyingTimeout ||
                Subtitles.IsPlaying)
                yield break;
        }

        Subtitles.PlaySubtitle(m_subtitle);
        m_lastPlayed = Time.realtimeSinceStartup;

        float endTime = Time.time + m_subtitle.Duration;
        while (Time.time < endTime && !m_skipping)
        {
            yield return 1;
        }

        m_skipping = false;
    }

    public override void SkipPostPlay()
    {
        Subtitles.HaltSubtitle();
    }

    public override void SkipWhilePlaying()
    {
        m_skipping = true;
        Subtitles.HaltSubtitle();
    }
}
