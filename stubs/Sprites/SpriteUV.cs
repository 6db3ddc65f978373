// Stands in for the in-house sprite renderer's SpriteUV (a region of a sprite atlas).
using UnityEngine;

/// <summary> A region of a sprite atlas </summary>
public class SpriteUV : ScriptableObject
{
    public Vector2 size;    ///< Size of the region in pixels
}
