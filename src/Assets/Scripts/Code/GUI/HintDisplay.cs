using UnityEngine;

[AddComponentMenu("GUI/Hint Display")]
/// <summary>
/// Called by the Hint Button, this script pops a message box for hint text.
/// Use HintDisplay.Show to put up a hint.
/// </summary>
public class HintDisplay : MonoBehaviour
{
    /// <summary>
    /// Holds the most recently awoken instance.
    /// </summary>
    public static HintDisplay m_instance;

    public static void Show()
    {
        // Without a current challenge, Show only logs an error.
        if (CurrentChallenge == null)
        {
            Debug.LogError("Can't show null hint!");
            return;
        }

        // A fresh message is created per call. The callback passed to ShowMessage destroys it, so
        // messages do not pile up.
        PopupMessage message = (PopupMessage)ScriptableObject.CreateInstance(typeof(PopupMessage));
        message.key = CurrentChallenge.Hint;
        PopupMessageDisplay.ShowMessage(message, null, () => Destroy(message));
    }

    public static ChallengeNode CurrentChallenge
    {
        get;
        set;
    }

    protected void Awake()
    {
        m_instance = this;
        // The static event would keep this component referenced, so OnDestroy must unsubscribe.
        HintStatus.OnChallengeGraphHint += ShowChallenge;
    }

    protected void OnDestroy()
    {
        HintStatus.OnChallengeGraphHint -= ShowChallenge;
    }

    private void ShowChallenge(ChallengeNode node)
    {
        CurrentChallenge = node;
        Show();
    }
}
