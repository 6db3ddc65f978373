/*
 * Holds the global hint charge and routes hint requests. Fullness reads and writes the active
 * puzzle's HintFillFactor while a puzzle is active; otherwise it uses a static charge that Update
 * refills over m_secondsToFill seconds. PressedHintButton lets a registered hint user either
 * consume a full charge or fall through to a challenge graph hint. That hint looks up the node for
 * the current location and raises OnChallengeGraphHint. ResetStatus forgets the last node and runs
 * on exit to title and on profile reset.
 */
using UnityEngine;
using MiniJSON;

[AddComponentMenu("")]
/// <summary>
/// Singleton controlling console hint system.
/// Fill seconds determine the amount of time required to get a new hint.
/// When the user requests a hint, the registered hint user handles it,
/// or a challenge graph hint is given.
/// </summary>
public class HintStatus : MonoBehaviour, IProfileDependent
{
    public static event ChallengeGraphHintEventHandler OnChallengeGraphHint;
    public static event HintEventHandler OnHint;

    public static IHintUser RegisteredHintUser
    {
        get;
        set;
    }

    public static float Fullness
    {
        get
        {
            // An active puzzle takes over the charge completely. s_hintPower keeps refilling in
            // Update but is not read while a puzzle is active.
            if (PuzzleBase.ActivePuzzle)
                return PuzzleBase.ActivePuzzle.HintFillFactor;
            else
                return s_hintPower;
        }
        set
        {
            // Only the static charge is clamped to 0..1; a value for the active puzzle is passed
            // on unchanged.
            if (PuzzleBase.ActivePuzzle)
                PuzzleBase.ActivePuzzle.HintFillFactor = value;
            else
                s_hintPower = Mathf.Clamp01(value);
        }
    }

    /// <summary>
    /// This is the time to go from empty to full. For example, 30 adds about 0.033 per second.
    /// </summary>
    public float m_secondsToFill = 30;

    private static HintStatus s_instance = null;
    private static ChallengeNode s_lastChallengeNode;
    private static float s_hintPower;

    //===========================================
    // - Static public methods -
    //===========================================

    public static HintMode DetectCurrentMode()
    {
        // The MonoBehaviour cast means a destroyed hint user is treated as absent.
        if (RegisteredHintUser as MonoBehaviour)
        {
            return RegisteredHintUser.GetHintMode();
        }
        else
        {
            // With no live hint user, hint mode is assumed.
            return HintMode.HINT;
        }
    }

    public static void ResetStatus()
    {
        s_lastChallengeNode = null;
    }

    public static bool PressedHintButton()
    {
        if (RegisteredHintUser as MonoBehaviour)
        {
            // The charge must equal 1 exactly; anything less returns false without asking the hint
            // user.
            if (Fullness == 1f)
            {
                HintUsageMode usage = RegisteredHintUser.OnHintRequest();
                // CONSUME raises OnHint and empties the charge, and FALLTHROUGH gives a free graph
                // hint. Any other result does nothing, but the method still returns true.
                if (usage == HintUsageMode.CONSUME)
                {
                    if (OnHint != null) OnHint();
                    // Empty only resets s_hintPower, so while a puzzle is active its
                    // HintFillFactor is left as it was.
                    Empty();
                }
                else if (usage == HintUsageMode.FALLTHROUGH)
                {
                    GiveChallengeGraphHint();
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            // With no live hint user the graph hint is free, and the charge is neither checked nor
            // spent.
            GiveChallengeGraphHint();
        }
        return true;
    }

    public static void GiveChallengeGraphHint()
    {
        // The parameterless form is always free, so it never spends the charge.
        GiveChallengeGraphHint(true);
    }

    public static void GiveChallengeGraphHint(bool free)
    {
        Debug.Log("Issuing DAG hint");
        // A null node logs an error and returns before any event is raised.
        ChallengeNode challengeNode = ChallengeGraph.GetChallenge(StateManager.CurrentLocationVar().Value);
        if (challengeNode == null)
        {
            Debug.LogError("Asked for challenge node but got null.");
            return;
        }
        // The charge is spent only for a new node and only when the hint is not free. Repeating
        // the last node costs nothing, but the event is still raised for it.
        if (challengeNode != s_lastChallengeNode)
        {
            Debug.Log("Received fresh DAG hint: " + challengeNode.Name);
            s_lastChallengeNode = challengeNode;

            if (!free)
                Empty();
        }
        else
        {
            Debug.Log("DAG hint was the same as the last one you got: " + s_lastChallengeNode.Name);
        }

        if (OnChallengeGraphHint != null)
        {
            OnChallengeGraphHint(challengeNode);
        }
    }

    private static void Empty()
    {
        s_hintPower = 0;
    }

    //===========================================
    // - Monobehaviour messages -
    //===========================================

    private void Awake()
    {
        // Only the first instance is recorded. Any further instance still runs Update, which adds
        // to the same static charge.
        if (s_instance != null)
            Debug.LogWarning("Multiple instances of HintStatus");
        else
            s_instance = this;

        // These hooks let ResetStatus clear the last node on exit to title and on profile reset.
        SystemGUI.OnExitToTitleCleanup += ResetStatus;
        ProfileManager.RegisterDependent(this);
    }

    public void ProfileReset()
    {
        ResetStatus();
    }

    private void Update()
    {
        // With m_secondsToFill at 30 and a 0.5 s frame, the charge rises by about 0.0167, and the
        // clamp stops it at 1.
        s_hintPower += Time.deltaTime / m_secondsToFill;
        s_hintPower = Mathf.Clamp01(s_hintPower);
    }

    //===========================================
    // - Delegate declarations -
    //===========================================

    public delegate void ChallengeGraphHintEventHandler(ChallengeNode hintNode);
    public delegate void HintEventHandler();
}
