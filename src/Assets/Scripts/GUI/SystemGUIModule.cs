/*
 * Base for GUI modules: ActiveModes names the states a module belongs to, and DrawGUI draws it.
 */
using UnityEngine;

public abstract class SystemGUIModule : MonoBehaviour {
	public abstract string[] ActiveModes { get; }
	
	public abstract void DrawGUI();
}
