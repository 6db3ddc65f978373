/*
 * Menu entry that returns to the title: a press pops the current GUI state, runs SystemGUI's
 * exit-to-title step, then loads the title scene through a black fade.
 */
using UnityEngine;

public class ToTitleButton : MonoBehaviour {
	[Localizable] public const string kExitToTitleKey = "Main Menu";
	
	[SerializeField] protected SystemGUIMenuSignup m_menu;
	[SerializeField] protected string m_style;
	
	protected void Button() {
		if (GUILayout.Button(LocalText.Get(kExitToTitleKey), (GUIStyle) m_style)) {
			SystemGUI.PopState();
			SystemGUI.OnExitToTitle();
			SceneLoader.LoadSceneThroughBlack(SystemGUI.GetTitleSceneName());
		}
	}
	
	protected void Awake() {
		m_menu.menu.AddButton(Button, m_menu.drawOrder);		
	}	
}
