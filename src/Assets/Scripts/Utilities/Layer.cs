using UnityEngine;

/// <summary> The layers the game uses: 0 default, 2 ignore raycast, 8 zoomup. While a Zoomup is open only its layer takes input. </summary>
public static class Layer
{
	public const int kDefault = 0, kIgnore = 2, kZoomup = 8;

	/// <summary> Sets the layer of an object and all its children. </summary>
	public static void SetLayerRecursive(GameObject obj, int layer)
	{
		obj.layer = layer;
		foreach (Transform child in obj.transform)
		{
			SetLayerRecursive(child.gameObject, layer);
		}
	}

	/// <summary> The layer an object takes input on: the zoomup layer inside a Zoomup, else the default layer. </summary>
	public static int GetDefault(GameObject obj)
	{
		for (Transform t = obj.transform; t != null; t = t.parent)
		{
			// The object itself or any ancestor with a Zoomup counts.
			if (t.GetComponent<Zoomup>() != null) { return kZoomup; }
		}
		return kDefault;
	}

	/// <summary> The layer that keeps an object from taking input. </summary>
	public static int GetIgnore(GameObject obj)
	{
		return kIgnore;
	}

	public static bool IsInputLayer(GameObject obj)
	{
		return IsInputLayer(obj.layer);
	}

	/// <summary> Whether a layer takes input now: the zoomup layer while a Zoomup is open, else the default layer. </summary>
	public static bool IsInputLayer(int layer)
	{
		// While any Zoomup is open, objects on the default layer take no input.
		return layer == (Zoomup.Current != null ? kZoomup : kDefault);
	}

	/// <summary> The raycast mask of the given layers. </summary>
	public static int Mask(params int[] layers)
	{
		int mask = 0;
		foreach (int layer in layers)
		{
			// Layers must be 0 to 31. Mask(0, 8) gives 1 + 256 = 257.
			mask |= 1 << layer;
		}
		return mask;
	}
}
