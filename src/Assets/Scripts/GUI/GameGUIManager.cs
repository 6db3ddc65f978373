/*
 * Holds global GUI visibility and interactivity, linked so the GUI is never interactive while
 * hidden; Reset sets both to true directly.
 */
using UnityEngine;

public static class GameGUIManager
{
	static bool sInteractive = true, sVisible = true;
	
	public static bool Visible
	{
		get { return sVisible; }
		set { sVisible = value; if (!value) Interactive = false; }
	}
	
	public static bool Interactive
	{
		get { return sInteractive; }
		set { sInteractive = value; if (value) Visible = true; }
	}
	
	public static void Reset()
	{
		sInteractive = true;	
		sVisible = true;
	}
}
