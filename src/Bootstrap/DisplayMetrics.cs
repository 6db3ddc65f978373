/*
 * Reports a large screen when the longer side, pixels divided by DPI, exceeds four inches.
 */
using UnityEngine;

public static class DisplayMetrics {
	 public static bool LargeScreen {
			get {
				float xInches = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
				float yInches = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
				return Mathf.Max(xInches, yInches) > 4;
			}
	 }
}
