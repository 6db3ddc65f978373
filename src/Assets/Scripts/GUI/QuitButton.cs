/*
 * Menu entry that quits the application when pressed; m_style names the GUI skin style used for
 * the button.
 */
using UnityEngine;

public class QuitButton : MonoBehaviour
{
	[Localizable] public const string kExitKey = "Exit";
	
	[SerializeField] protected SystemGUIMenuSignup m_menu;
	[SerializeField] protected string m_style;
	
	protected void Button() {
		if (GUILayout.Button(LocalText.Get(kExitKey), (GUIStyle) m_style)) {
			Application.Quit();
		}
	}
	
	protected void Awake() {
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}
