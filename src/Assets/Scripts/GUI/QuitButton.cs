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
}
