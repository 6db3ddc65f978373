/*
 * Forwards a tap as OnButtonPressed to this object's components, but only while the GUI is
 * interactive.
 */
using UnityEngine;

[AddComponentMenu("GUI/Button 3D")]
public class Button3D : GameGUIItem
{
	void OnInputUp()
	{
		if (GameGUIManager.Interactive)
       		SendMessage( "OnButtonPressed" );
	}
}
