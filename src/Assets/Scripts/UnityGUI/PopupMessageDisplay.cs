using System.Collections;
using UnityEngine;

/// <summary>
/// Asset storing a popup message's text and image.
/// </summary>
public class PopupMessage : ScriptableObject 
{
	public string	key;
	public Texture2D image;
}

/// <summary>
/// Component for displaying and clearing popup messages.
/// </summary>
[AddComponentMenu("")]
public class PopupMessageDisplay : MonoBehaviour 
{
	public OnGUITextImage	text;				// Text and image on screen
	public Sprite			m_backdropSprite;	// The sprite onto which our backdrop decal is going to be drawn
	public SpriteUV			m_backdropSpriteUV;	// Where the decal currently is on the sprite (or rather where we think it is)
	public TextMesh			m_continueText;		// Text at the bottom telling the user they can press to continue
	public ParticleEmitter[] m_emitters;		// Decorative particle emitters

	public PopupMessageStyle m_defaultStyle;	// Style to use when none specified by the message

	/// <summary>
	/// Set by the first instance to wake; ShowMessage and Clear go through it and need it to exist.
	/// </summary>
	protected static PopupMessageDisplay s_instance;
	protected int			m_currentCoroutineId;	// Incremented on each message; used to detect overlapping messages
	protected bool			m_showing;				// True while popup is on screen
	protected bool			m_dismissable;			// True when message can be dismissed
	protected bool			m_dismissed;			// True once message has been dismissed

	/// <summary>
	/// Callback invoked once a popup message has been cleared.
	/// </summary>
	public delegate void OnMessageCleared();
	
	//----------------------------------------------------------------------------
	// Static Methods
	
	
	public static void ShowMessage(PopupMessage pm, PopupMessageStyle style) 
	{
		// Show our message with a null delegate
		ShowMessage(pm, style, null);
	}

	/// <summary>
	/// SetStyle runs before the showing check, so the style's rect and offset are applied even when
	/// this message is rejected.
	/// </summary>
	public static void ShowMessage(PopupMessage pm, PopupMessageStyle style, PopupMessageDisplay.OnMessageCleared callback)
	{
		// Set the message style
		s_instance.SetStyle( style );
		
		// Show our message
		s_instance._ShowMessage(pm, callback);
	}

	public static void Clear() {
		s_instance._Clear();
	}
	
	//----------------------------------------------------------------------------
	// Protected Methods

	protected int GetNewCoroutineID() {
		return ++m_currentCoroutineId;
	}

	protected int CurrentCoroutineID {
		get { return m_currentCoroutineId; }
	}

	protected virtual void SetStyle( PopupMessageStyle style ) {
		// If we weren't given a style then use the default
		if( style == null ) {
			// With neither a style nor a default, the current rect, offset and UV are kept.
			if( m_defaultStyle == null )
				return;
			style = m_defaultStyle;
		}
		
		// Set the sprite UV
		if( style != null ) {
			m_backdropSpriteUV = style.m_backdropSpriteUV;
		}

		// Set the background image starting position
		text.m_rect = style.m_textImageRect;
		
		// Set the continuation text's offset
		m_continueText.transform.localPosition = style.m_continueSpriteOffset;
	}
	
	// Show a message
	protected virtual void _ShowMessage(PopupMessage pm, PopupMessageDisplay.OnMessageCleared callbackFunc) {
		// Only one message at a time. A second request is logged and its callback runs at once, so
		// callers waiting on it still continue.
		if (m_showing) {
			Debug.LogWarning("Was already showing a popup message.");
			
			// Send a callback if we got one
			if( callbackFunc != null )
				callbackFunc();
			
			return;
		}
		
		StartCoroutine(MessageCoroutine(pm, callbackFunc));
	}
	
	protected virtual IEnumerator MessageCoroutine(PopupMessage pm, PopupMessageDisplay.OnMessageCleared callbackFunc) {
		// A later coroutine takes a new ID. That ends this one's wait and skips its cleanup,
		// leaving the display to the newer message.
		int coroutineID = GetNewCoroutineID();

		// Show it
		m_showing = true;
		// On the default layer only while showing; Awake and cleanup put it on the ignore layer.
		Layer.SetLayerRecursive( gameObject, Layer.kDefault );
		
		// Show decal backdrop
		m_backdropSprite.FadeToSpriteUV(m_backdropSpriteUV, 0.25f);

		// Set up text
		text.Visible = true;
		// pm.key is a localisation key, not display text.
		text.Text = LocalText.Get(pm.key);
		text.Image = pm.image;
		foreach( ParticleEmitter emitter in m_emitters )
			emitter.emit = true;
		
		// Wait for text to be displayed
		yield return new WaitForSeconds(0.33f);
		
		// enable the text at the bottom
		m_continueText.renderer.enabled = true;
		
		// Wait for dismissal
		m_dismissable = true;
		// Reset after the 0.33 s delay, so input received before this point does not close the new
		// message.
		m_dismissed = false;
		// The wait ends on a tap, on Clear dropping m_showing, or when a newer coroutine has taken
		// a new ID.
		while( !m_dismissed && m_showing && coroutineID == CurrentCoroutineID ) {
			yield return 1;
		}

		// If this coroutine is still valid then perform cleanup
		if (coroutineID == CurrentCoroutineID) {
			
			// Remove the text we had on screen
			text.Visible = false;
			
			// Remove the decal backdrop
			m_backdropSprite.FadeToSpriteUV(null, 0.25f);
			
			// Remove the continuation text
			m_continueText.renderer.enabled = false;
			
			// Hide our particle emitters
			foreach( ParticleEmitter emitter in m_emitters ) {
				emitter.emit = false;
			}
			Layer.SetLayerRecursive( gameObject, Layer.kIgnore );
			
			// Bail out
			m_showing = false;
		}
		
		// Send a callback if we got one (also when cleared and replaced by a newer message)
		if( callbackFunc != null )
			callbackFunc();
	}
	
	protected void _Clear() {
		// Only sets flags; the coroutine does the visual cleanup on its next frame.
		if (m_showing) {
			m_dismissed = true;
			m_showing = false;
		}
	}

	/// <summary>
	/// A second instance logs and still hides itself, but the static calls keep using the first.
	/// </summary>
	protected virtual void Awake() {
		if (s_instance == null) {
			s_instance = this;
		}
		else {
			Debug.Log("Multiple instances of PopupMessageDisplay.");
		}

		// Disable ourself
		Layer.SetLayerRecursive( gameObject, Layer.kIgnore );
		for( int i = 0; i < m_emitters.Length; i++ )
			m_emitters[i].emit = false;
		text.Visible = false;
		m_backdropSprite.SetSpriteUV( null );
		m_continueText.renderer.enabled = false;
	}
	
	/// <summary>
	/// Any input release counts once m_dismissable is set; the position is ignored.
	/// </summary>
	protected virtual void OnInputUp(Vector2 position) {
		// Dismiss message on any touch while visible
		if (m_dismissable)
			m_dismissed = true;
	}
}
