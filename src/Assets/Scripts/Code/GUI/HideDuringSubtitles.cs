/*
 * Runs the base GameGUIItem update, then turns off this item's renderer on every frame a subtitle
 * is playing.
 */
using UnityEngine;

public class HideDuringSubtitles : GameGUIItem
{
    protected override void Update()
    {
        base.Update();

        if (Subtitles.IsPlaying)
        {
            renderer.enabled = false;
        }
    }
}
