/*
 * Menu entry shown only while m_fullVersionOption is false. A press leaves the menu state,
 * configures the upsell screen with the current node name and the option, and loads its scene.
 */
using UnityEngine;
using System;

public class PurchaseButton : MonoBehaviour
{
	[Localizable] public const string kFullVersionKey = "Purchase";
	
	[SerializeField] protected SystemGUIMenuSignup m_menu;
	
	[SerializeField] protected OptionBool m_fullVersionOption;
	[SerializeField] protected bool m_whiteout;
	[SerializeField] protected String m_style;

	protected void Button() {
		if (!m_fullVersionOption.Value && GUILayout.Button(LocalText.Get(kFullVersionKey), (GUIStyle)m_style)) {
			SystemGUI.PopState();
			UpsellScreen.Configure(Node.CurrentNode.NodeName, Node.CurrentNode.NodeName, m_fullVersionOption);
			// m_whiteout picks a fade through white instead of black.
			if (m_whiteout) {
				SceneLoader.LoadSceneThroughWhite(UpsellScreen.SceneName);
			} else {
				SceneLoader.LoadSceneThroughBlack(UpsellScreen.SceneName);
			}
		}
	}
	
	protected void Awake() {
		m_menu.menu.AddButton(Button, m_menu.drawOrder);
	}
}
