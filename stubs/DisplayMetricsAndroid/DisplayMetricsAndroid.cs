// Stand-in for the Android device's display metrics: the screen's pixels at a medium density (160 DPI).
using UnityEngine;

public static class DisplayMetricsAndroid
{
	public static int WidthPixels { get { return Screen.width; } }
	public static int HeightPixels { get { return Screen.height; } }
	/// <summary>
	/// Fixed at 160 in this stub; Android's display metrics report the device's own density.
	/// </summary>
	public static float XDPI { get { return 160f; } }
	public static float YDPI { get { return 160f; } }
}
