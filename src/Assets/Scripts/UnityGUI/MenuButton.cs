using UnityEngine;

/// <summary>
/// Component for object that opens the pause menu 
/// </summary>
[AddComponentMenu("GUI/Menu Button")]
public class MenuButton : MonoBehaviour 
{
    //
    // Public Methods
    //

    public void OnButtonPressed()
    {
        // Pushes "ingame" only when no GUI state is on the stack.
        SystemGUI.StartInGameMenu();
    }
}
