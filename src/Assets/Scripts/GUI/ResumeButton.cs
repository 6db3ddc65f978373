/*
 * Menu entry labelled "Resume Game" that pops the top GUI state when pressed, returning to the
 * state beneath it.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour
{
	[Localizable] public const string kResumeKey = "Resume Game";
	
	[SerializeField] protected SystemGUIMenuSignup m_menu;
	[SerializeField] protected string m_style;
	
	protected void Button() {
		if (GUILayout.Button(LocalText.Get(kResumeKey), (GUIStyle) m_style)) {
			SystemGUI.PopState();
		}
	}
	
	protected void Awake() {
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}
