/// <summary> System information helpers. </summary>
public static class SystemInfox
{
	/// <summary> Whether rendering goes through Direct3D (half-pixel offset); Android renders with OpenGL ES. </summary>
	public static bool IsD3D
	{
		get { return false; }
	}
}
