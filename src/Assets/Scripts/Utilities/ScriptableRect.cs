using UnityEngine;

/// <summary> A rectangle kept as an asset so menus can share it. </summary>
public class ScriptableRect : ScriptableObject
{
	public float x, y, width, height;

	public static implicit operator Rect(ScriptableRect r)
	{
		return new Rect(r.x, r.y, r.width, r.height);
	}
}
