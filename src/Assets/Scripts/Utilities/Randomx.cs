using UnityEngine;

/// <summary> Random helpers. </summary>
public static class Randomx
{
	/// <summary> A uniformly distributed point inside triangle abc. </summary>
	public static Vector3 PointInTriangle(Vector3 a, Vector3 b, Vector3 c)
	{
		float u = Random.value, v = Random.value;
		if (u + v > 1f) { u = 1f - u; v = 1f - v; }
		return a + (b - a) * u + (c - a) * v;
	}
}
