/*
 * A menu that draws its registered buttons in order inside a centered box as wide as m_area.
 */
using UnityEngine;

public class SystemGUIFlexBoxMenu : SystemGUIMenu {
	public override void DrawGUI() {
		SystemGUI.StartFlexibleCenteredBox(m_area.width);
		foreach (MenuButtonInfo button in m_buttons) {
			button.drawFunction();
		}
		SystemGUI.EndFlexibleCenteredBox();
	}	
}
