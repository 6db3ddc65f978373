/*
 * A coroutine Start waits m_delayBeforeMenuAppears seconds, then opens the main menu and hides the
 * game GUI.
 */
using UnityEngine;
using System.Collections;


[AddComponentMenu("GUI/Title Screen")]
public class TitleScreenLauncher : MonoBehaviour {
	
	[SerializeField]
	private float m_delayBeforeMenuAppears;
	
	private IEnumerator Start() {
		
		yield return new WaitForSeconds (m_delayBeforeMenuAppears);
		SystemGUI.StartMainMenu();
		GameGUIManager.Visible = false;
	}
}
