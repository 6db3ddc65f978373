/*
 * Button list for a named menu mode. Button components call AddButton from their Awake with a draw
 * order, and the list stays sorted by that order. DrawGUI calls each draw function in turn inside
 * m_area, pushed to the bottom when m_fillFromBottom is set. The list is created by a field
 * initializer, so AddButton works whatever order Awake calls run in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SystemGUIMenu : SystemGUIModule {
	public delegate void MenuButtonDrawFunction();

	[SerializeField] protected string m_menuName;
	[SerializeField] protected ScriptableRect m_area;
	[SerializeField] protected bool m_fillFromBottom;
	
	protected List<MenuButtonInfo> m_buttons = new List<MenuButtonInfo>();
	
	protected struct MenuButtonInfo {
		public MenuButtonDrawFunction drawFunction;
		public float drawOrder;
		
		public MenuButtonInfo(MenuButtonDrawFunction drawFunction, float drawOrder) {
			this.drawFunction = drawFunction;
			this.drawOrder = drawOrder;
		}
	}
	
	public override string[] ActiveModes {
		get { 
			return new string[] {m_menuName}; 
		}
	}

	public override void DrawGUI() {
		GUILayout.BeginArea(m_area);
		
		if (m_fillFromBottom) {
			GUILayout.FlexibleSpace();
		}

		foreach (MenuButtonInfo button in m_buttons) {
			button.drawFunction();
		}
		
		GUILayout.EndArea();
	}
	
	public virtual void AddButton(MenuButtonDrawFunction func, float drawOrder) {
		int index = 0;
		// Inserts after every entry whose order is not greater: adding 2 to orders 1, 2, 5 gives
		// 1, 2, new 2, 5, so ties keep registration order.
		for (int i = 0; i < m_buttons.Count; i++) {
			if (drawOrder < m_buttons[i].drawOrder) {
				break;
			}
			index = i + 1;
		}
		
		m_buttons.Insert(index, new MenuButtonInfo(func, drawOrder));
	}
}

/// <summary>
/// Inspector-set pair of a target menu and a draw order, read by button components when they
/// register.
/// </summary>
[Serializable]
public class SystemGUIMenuSignup {
	public SystemGUIMenu menu;
	public float drawOrder;
}
