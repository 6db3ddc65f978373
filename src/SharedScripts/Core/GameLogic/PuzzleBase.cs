/*
 * Base for puzzle components in which at most one puzzle is active at a time, and the active one
 * is registered with the help and hint systems. A puzzle becomes active on Start or when a zoomup
 * finishes opening, but only if its object is on an input layer. It becomes inactive on disable,
 * when a zoomup closes, or on completion. While active it accumulates time that unlocks skipping,
 * and completion plays a fanfare under a skippable lockout before starting an optional action
 * queue.
 */
using UnityEngine;
using System.Collections;

public abstract class PuzzleBase : MonoBehaviour, IHintUser {
    /// <summary>
    /// Single shared slot: activating another puzzle replaces this one without calling its setter,
    /// so the old puzzle simply reads as inactive.
    /// </summary>
    protected static PuzzleBase m_activePuzzle;
    public ActionQueue m_actionQueueOnCompleted;
    protected float m_timePassed;
    public float m_skipTime = 90;

    public static PuzzleBase ActivePuzzle {
        get {
            return m_activePuzzle;
        }
    }

    public virtual bool Active {
        get {
            return this == m_activePuzzle;
        }
        set {
            if(value) {
                m_activePuzzle = this;
                PuzzleHelp.RegisteredPuzzle = this;
                HintStatus.RegisteredHintUser = this;
            } else {
                // Only the current holder clears the shared registrations, so a displaced puzzle
                // cannot unregister its successor.
                if(this == m_activePuzzle) {
                    m_activePuzzle = null;
                    PuzzleHelp.RegisteredPuzzle = null;
                    HintStatus.RegisteredHintUser = null;
                }
            }
        }
    }

    public virtual bool HelpAvailable {
        get {
            return false;
        }
    }

    public virtual bool CanBeActive {
        get {
            return Layer.IsInputLayer(this.gameObject);
        }
    }

    public virtual float HintFillFactor {
        get {
            // Guards the division, and a zero skip time reads as full at once; 45 seconds passed
            // of 90 gives 0.5.
            if(m_skipTime != 0) {
                return Mathf.Clamp01(m_timePassed / m_skipTime);
            }
            return 1.0f;
        }
        set {
            // This is the inverse of the getter: setting 0.5 with a skip time of 90 sets 45
            // seconds passed, and reaching 1 unlocks skipping.
            m_timePassed = value * m_skipTime;
        }
    }

    public virtual void Skip() {
        StartCoroutine(OnCompleted());
    }

    public virtual HintMode GetHintMode() {
        if(m_timePassed >= m_skipTime) {
            return HintMode.SKIP;
        }
        return HintMode.CANTSKIP;
    }

    public virtual HintUsageMode OnHintRequest() {
        if(m_timePassed >= m_skipTime) {
            // Past the skip time, a hint request skips the puzzle and consumes the hint; before
            // that it costs nothing and does nothing here.
            Skip();
            return HintUsageMode.CONSUME;
        }
        return HintUsageMode.FREE;
    }

    public virtual void OnHelpRequest() {

    }

    protected virtual void Start() {
        if(CanBeActive) {
            Active = true;
        }
    }

    protected virtual IEnumerator OnCompleted() {
        // Deactivating first stops Update from adding time and clears the registrations before the
        // fanfare plays.
        Active = false;
        SkippableLockout.Add();
        yield return CompletionFanfare.Go();
        // The lockout covers only the fanfare and is released before the completion queue starts.
        SkippableLockout.Subtract();
        if(m_actionQueueOnCompleted) {
            if(m_actionQueueOnCompleted.RequiresCritical) {
                m_actionQueueOnCompleted.MakeCritical();
            }
            m_actionQueueOnCompleted.StartActionQueue();
        }
    }

    protected virtual void Update() {
        if(Active) {
            // Time counts only on frames where this puzzle holds the active slot.
            m_timePassed += Time.deltaTime;
        }
    }

    protected virtual void OnDisable() {
        Active = false;
    }

    protected virtual void OnZoomupFinishedOpening() {
        if(CanBeActive) {
            Active = true;
        }
    }

    protected virtual void OnZoomupFinishedClosing() {
        Active = false;
    }

}
