/*
 * Dialogue action that sets the lightning's auto-flash flag and can fire one flash at once.
 * Skipping does the same, so playing and skipping leave it in the same state.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu( "" )]
public class LightningControlAction : Action
{
	public override string ActionName {
		get {
			return "Control Lightning";
		}
	}
	
	public Lightning m_lightning = null;
	public bool      m_flashImmediate = false;
	public bool      m_autoFlash = false;
	
	protected override IEnumerator _StartAction()
	{
		m_lightning.m_autoFlash = m_autoFlash;
		
		if( m_flashImmediate )
		{
			m_lightning.Flash();
		}
		
		yield break;
	}
	
	public override Coroutine Skip()
	{
		m_lightning.m_autoFlash = m_autoFlash;
		
		if( m_flashImmediate )
		{
			m_lightning.Flash();
		}
		
		return null;
	}
}
