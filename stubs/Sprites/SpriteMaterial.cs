// Stands in for the in-house sprite renderer's SpriteMaterial (an atlas texture with its SpriteUVs).
using UnityEngine;

/// <summary> The atlas a Sprite draws its SpriteUVs from </summary>
public class SpriteMaterial : ScriptableObject
{
}
