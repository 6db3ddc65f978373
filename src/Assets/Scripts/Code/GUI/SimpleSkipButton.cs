using UnityEngine;

[AddComponentMenu("GUI/Skip Button (Simple)")]
/// <summary>
/// Controls display of console Skip buttons.
/// </summary>
public class SimpleSkipButton : MonoBehaviour
{
    public void OnInputUp()
    {
        // Triggers on release. Nothing here checks visibility.
        SkipManager.TriggerSkip();
    }
}
