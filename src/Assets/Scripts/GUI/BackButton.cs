/*
 * Drives the single back button, which either closes the open zoom-up or forwards the tap to a
 * registered back hotspot. Other code sets the hotspot through the static BackHotspot property,
 * which routes to the registered instance. Update fades the button, swaps its label and gates the
 * hover glow, and OnInputUp uses the same checks, with closing a zoom-up taking priority.
 */
using UnityEngine;

[AddComponentMenu("GUI/Back Button")]
public class BackButton : GameGUIItem
{
	/// <summary>
	/// Set by the first instance to wake; later instances only log a warning, so BackHotspot
	/// ignores them.
	/// </summary>
	private static BackButton s_instance = null;
	
	public Local3dText m_label = null;
	public TaggedText m_backText = null, m_closeZoomupText = null;
	
	[SerializeField]
	protected HoverGlow m_hoverGlow = null;
	
	protected Color m_startColor, m_labelStartColor;
	
	public static Collider BackHotspot
	{
		get { return s_instance ? s_instance.m_backHotspot : null; }
		set { if (s_instance) s_instance.Set( value ); }
	}
	
	private Collider m_backHotspot = null;
	
	void Set(Collider c)
	{
		m_backHotspot = c;
		// Clearing the hotspot snaps the fade to zero so the button vanishes at once rather than
		// over m_fadeTime.
		if (c == null)
			m_fadeParam = 0;
	}
	
	void OnInputUp()
	{
		if (CloseZoomupAvailable)
			Zoomup.Current.Close();
		else if (BackAvailable)
			m_backHotspot.SendMessage( "OnInputUp", HybridInput.LastInputPosition,
				SendMessageOptions.DontRequireReceiver );
	}
    
	void Awake()
	{
		if (s_instance == null)
			s_instance = this;
		else
			Debug.LogWarning("Multiple Instances of BackButton singleton.");
			
		m_startColor = renderer.material.color;
		
		if (m_label)
			m_labelStartColor = m_label.renderer.material.color;
	}

	[SerializeField]
	protected float m_fadeTime = 0.35f;
	protected float m_fadeParam = 1f;
	
	protected override void Update()
	{
		// The fade runs over m_fadeTime in either direction: with the default 0.35 at 60 fps, each
		// frame moves the parameter by about 0.048.
		if (GameGUIManager.Visible && Available)
	        m_fadeParam = Mathf.Min(1, m_fadeParam + Time.deltaTime/m_fadeTime);
	    else
	        m_fadeParam = Mathf.Max(0, m_fadeParam - Time.deltaTime/m_fadeTime);

        gameObject.layer = 
        	GameGUIManager.Interactive ? Layer.kDefault : Layer.kIgnore;
        
       	renderer.material.color = Color.Lerp(Color.clear, m_startColor, m_fadeParam);
       	
       	if (m_label)
       	{
       		if (CloseZoomupAvailable)
       		{
       			if (m_label.m_text != m_closeZoomupText)
       				m_label.m_text = m_closeZoomupText;
       		}
       		else if (BackAvailable && m_label.m_text != m_backText)
       			m_label.m_text = m_backText;
       	}
       	
       	if (m_hoverGlow)
	        m_hoverGlow.CanGlow = BackAvailable;
	}
	
	protected bool Available
	{
		get { return BackAvailable || CloseZoomupAvailable; }
	}
	
	protected bool BackAvailable
	{
		// Moving a hotspot to the ignore layer makes going back unavailable without clearing it.
		get { return (m_backHotspot != null && m_backHotspot.gameObject.layer != Layer.kIgnore); }
	}
	
	protected bool CloseZoomupAvailable
	{
		get { return Zoomup.Current != null; }
	}
}
