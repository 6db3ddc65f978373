/*
 * Configurable menu entry whose label key comes from a TaggedText asset. A press pushes
 * m_statePushed, or pops the current state when that is empty. The flagged subclass registers only
 * when its Android and BFG conditions hold.
 */
using UnityEngine;

public class StateChangeButton : MonoBehaviour
{
	[SerializeField] protected TaggedText m_buttonLabel;
	[SerializeField] protected SystemGUIMenuSignup m_menu;
	[SerializeField] protected string m_statePushed = string.Empty;

	protected void Button() {
		if (GUILayout.Button(LocalText.Get(m_buttonLabel.text))) {
			if(m_statePushed != string.Empty) {
				SystemGUI.PushState(m_statePushed);
			} else {
				SystemGUI.PopState();
			}
		}
	}
	
	/// <summary>
	/// Virtual so a subclass can decide whether to register at all.
	/// </summary>
	protected virtual void Awake() {
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}

public class StateChangeButtonWithFlags : StateChangeButton
{
	[SerializeField] protected bool m_showOnDesktop;
	[SerializeField] protected bool m_showOnIOS;
	[SerializeField] protected bool m_showOnAndroid;
	[SerializeField] protected bool m_BFGOnly;
	
	protected override void Awake() {
		if (m_showOnAndroid) {
			// With m_BFGOnly set, registration also needs BFGLib to be enabled.
			if ( !m_BFGOnly || BFGLibSettings.EnableBFGLib ) {
				m_menu.menu.AddButton(Button, m_menu.drawOrder);	
			}
		}
	}
}
