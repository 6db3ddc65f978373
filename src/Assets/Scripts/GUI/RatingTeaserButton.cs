/*
 * A GUI module for the modes in m_activeModes; its DrawGUI is empty, so it draws nothing.
 */
using UnityEngine;

public class RatingTeaserButton : SystemGUIModule {

	[SerializeField] protected string[] m_activeModes;
	[SerializeField] protected ScriptableRect m_area;
	
	public override string[] ActiveModes {
		get { 
			return m_activeModes; 
		}
	}

	public override void DrawGUI() {
	}
}
