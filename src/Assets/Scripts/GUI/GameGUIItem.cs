/*
 * A base GUI component that each frame copies GameGUIManager's visibility onto its renderer and
 * text, and its interactivity onto its layer.
 */
using UnityEngine;

[AddComponentMenu("GUI/GUI Item")]
public class GameGUIItem : MonoBehaviour
{
	protected virtual void Update()
	{
	    if (renderer)
		    renderer.enabled = GameGUIManager.Visible;
			
		OnGUIText ost = GetComponent<OnGUIText>();
		// Text also hides while the full-screen fader shows.
		if (ost)
			ost.Visible = GameGUIManager.Visible && !FullscreenFader.Visible;
        
		gameObject.layer = 
			GameGUIManager.Interactive ? Layer.kDefault : Layer.kIgnore;
	}
}
