/*
 * Help button that forwards presses to the registered puzzle's OnHelpRequest. Setting
 * RegisteredPuzzle refreshes the display. The button is moved 500 units to the right when there is
 * no puzzle or no help available, and back to its Awake position otherwise.
 */
using UnityEngine;

[AddComponentMenu("GUI/Puzzle Help Button")]
/// <summary>
/// Controls display of puzzle Help button.
/// </summary>
public class PuzzleHelp : Button3D
{
    private static PuzzleHelp        s_instance;
    private static PuzzleBase        s_currentPuzzle;
    private Vector3                 m_originalPosition;

    public static PuzzleBase RegisteredPuzzle
    {
        get
        {
            return s_currentPuzzle;
        }
        set
        {
            s_currentPuzzle = value;
            if (s_instance)
                s_instance.UpdateDisplay();
        }
    }

    private void OnButtonPressed()
    {
        if (RegisteredPuzzle != null)
            RegisteredPuzzle.OnHelpRequest();
    }

    private void UpdateDisplay()
    {
        if (gameObject.active)
        {
            // The button is shifted rather than deactivated, and an inactive object keeps its
            // current position.
            if (RegisteredPuzzle == null || !RegisteredPuzzle.HelpAvailable)
                transform.position = m_originalPosition + Vector3.right * 500;
            else
                transform.position = m_originalPosition;
        }
    }

    private void OnLevelWasLoaded()
    {
        UpdateDisplay();
    }

    private void Awake()
    {
        if (s_instance == null)
            s_instance = this;
        else
            Debug.LogWarning("Multiple instances of PuzzleHelp");
        // The position is recorded before the first UpdateDisplay, so the shift is always measured
        // from where the button was placed.
        m_originalPosition = this.transform.position;
        
        UpdateDisplay();
    }
}
