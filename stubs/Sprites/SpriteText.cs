// Stands in for the in-house sprite renderer's SpriteText (text drawn from a font atlas): it keeps the text.
using UnityEngine;

/// <summary> Text drawn with a sprite font </summary>
public class SpriteText : MonoBehaviour
{
    public string Text { get; set; }
}
