// Stands in for the in-house sprite renderer's PixelCorrectSpriteText (SpriteText snapped to screen pixels).

/// <summary> SpriteText drawn one texel to one screen pixel </summary>
public class PixelCorrectSpriteText : SpriteText
{
}
