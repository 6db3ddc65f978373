using UnityEngine;

/// <summary> Easing interpolations and geometry helpers. </summary>
public static class Mathfx
{
	/// <summary> Eases out: fast at the start, slow at the end. </summary>
	public static float Sinerp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	/// <summary> Eases in (cosine), value clamped to 0..1: slow at the start, fast at the end. </summary>
	public static float Cerp01(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, 1f - Mathf.Cos(Mathf.Clamp01(value) * Mathf.PI * 0.5f));
	}

	public static float TriangleArea(Vector3 a, Vector3 b, Vector3 c)
	{
		return Vector3.Cross(b - a, c - a).magnitude * 0.5f;
	}
}
