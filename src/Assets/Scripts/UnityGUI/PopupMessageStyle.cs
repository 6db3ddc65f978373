using UnityEngine;

/// <summary>
/// Style and position of the Popup Message background decal
/// </summary>
public class PopupMessageStyle : ScriptableObject
{
	/// <summary>
	/// Copied into PopupMessageDisplay by SetStyle each time a message is shown with this style.
	/// </summary>
	public SpriteUV m_backdropSpriteUV;
	public Rect m_textImageRect;
	public Vector3 m_continueSpriteOffset;
}
