/*
 * Plays an ambient clip through AudioManager while the controller's current state is switched on
 * in m_info and this object is on an input layer, and cancels it otherwise. State changes and
 * zoom-up open/close messages all funnel into Play and Cancel. m_outstandingRequest holds the
 * single live request, so Play is not issued twice and Cancel knows what to release.
 */
using UnityEngine;

[AddComponentMenu( "Game Building/Varying Ambient" )]
public class VarAmbient : MonoBehaviour, IMetaStateControlled
{
	public AudioClip	m_ambient;
	public int			m_priority				= 10;
	
	protected AudioRequest	m_outstandingRequest	= null;
	
	[HideInInspector]
	public LinkedBool[]	m_info					= new LinkedBool[0];
	
	protected	MetaState	m_controller;
	public		MetaState	Controller
	{
		get 
		{
			// In edit mode the controller is looked up on every access; in play mode it is looked
			// up only while none is cached.
			if( ( Application.isEditor && ! Application.isPlaying ) || ! m_controller )
			{
				m_controller = MetaState.FindController( transform );
			}
			
			return m_controller;
		}
		set
		{
			m_controller = value;
		}
	}

	public void OnMetaStateChange()
	{
		if( ShouldBePlaying() )
		{
			if( m_outstandingRequest == null )
			{
				Play();
			}
		}
		else
		{
			Cancel();
		}
	}

	public bool ShouldBePlaying()
	{
		// m_info is indexed by the controller's state number, so it needs an entry for every state
		// or this read fails.
		return m_info[ Controller.State ].val && Layer.IsInputLayer( this.gameObject.layer );
	}
	
	public void SyncToMetaState() { 
		if( Controller != null )
		{
			Controller.StandardSync<LinkedBool>( this, ref m_info );
		}
	}

	protected void Play()
	{
		m_outstandingRequest = AudioManager.PlayAmb( m_ambient, m_priority );
	}

	protected void Cancel()
	{
		if( m_outstandingRequest != null )
		{
			AudioManager.CancelAmb( m_outstandingRequest );
			m_outstandingRequest = null;
		}
	}
	
	protected void OnDestroy()
	{
		Cancel();
	}

	protected void OnZoomupBeganOpening()
	{
		if ( m_outstandingRequest == null && ShouldBePlaying() )
		{
			Play();
		}
	}

	protected void OnZoomupFinishedClosing()
	{
		Cancel();
	}
	
	protected void Reset()
	{
		m_info = new LinkedBool[0];
		SyncToMetaState();
	}

}
