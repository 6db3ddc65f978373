/*
 * Dialogue action that gives the target sprite a new UV, either at once or by fading over m_time
 * seconds. Skipping, during or instead of playback, sets the final UV directly.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu( "" )]
public class SetSpriteUVAction : Action
{
	public override string ActionName {
		get {
			return "Set Sprite UV";
		}
	}
	
	public Sprite  m_target = null;
	public SpriteUV m_uv;
	public float   m_time = 0.0f;
	
	protected override IEnumerator _StartAction()
	{
		if( m_time > 0.0f )
		{
			if (Waits)
			{
				yield return m_target.FadeToSpriteUV( m_uv, m_time );
			}
			else
			{
				// Without Waits the fade is started but not awaited, so the action finishes at
				// once while the fade keeps running.
				m_target.FadeToSpriteUV( m_uv, m_time );
			}
		}
		else
		{
			m_target.SetSpriteUV( m_uv );
		}
	}
	
	public override void SkipWhilePlaying() {
		m_target.SetSpriteUV( m_uv );
	}

	public override Coroutine Skip()
	{
		m_target.SetSpriteUV( m_uv );

		return null;
	}
}
