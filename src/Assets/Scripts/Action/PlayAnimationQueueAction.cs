using UnityEngine;
using System.Collections;

/// <summary>
/// Just starts the animation sequence in the AnimationQueuePlayer assigned in the event's
/// editor and waits for it to finish. The player's own trigger system is ignored to allow you
/// to use it at any point in an action queue you like. The queue handles clip falloff and
/// its defaults, so this class is incredibly thin.
/// </summary>
[AddComponentMenu("")]
public class PlayAnimationQueueAction : Action 
{
	public AnimationQueuePlayer m_animationQueuePlayer;		///< The player to play

	public override string ActionName { get { return "Play Animation Queue"; } }

	protected override IEnumerator _StartAction()
	{
		m_animationQueuePlayer.PlayQueue();
		
		// Length is read after PlayQueue starts, e.g. 4 s from time 1 waits until 5.
		float endTime = Time.time + m_animationQueuePlayer.Length;
		while (Time.time < endTime && !m_skipping)
		{
			yield return 1;
		}

        // Stopped only when cut short; a natural finish leaves the final pose.
        if (m_skipping)
            m_animationQueuePlayer.Stop();

		m_skipping = false;
	}

    public override void SkipPostPlay()
    {
        // Ends the wait loop of a non-waiting instance still running after the queue moved past
        // it, which then stops the player.
        m_skipping = true;
    }
}
