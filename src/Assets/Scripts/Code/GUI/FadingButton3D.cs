using UnityEngine;

[AddComponentMenu("GUI/Fading Button 3D")]
/// <summary>
/// Simple fading button. Inherits several extra properties from FadingGUIItem, including
/// fade time and starting color.
/// </summary>
public class FadingButton3D : FadingGUIItem
{
    private void OnInputUp()
    {
        // Presses are ignored while the GUI is not interactive. SendMessage reaches every script
        // on this same object.
        if (GameGUIManager.Interactive)
            SendMessage("OnButtonPressed");
    }
}
