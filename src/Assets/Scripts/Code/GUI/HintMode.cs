/// <summary> What the hint button offers: a hint, a skip, or a skip that is not yet possible </summary>
public enum HintMode
{
    HINT,
    SKIP,
    /// <summary>
    /// PuzzleBase gives this until m_skipTime seconds have passed while active.
    /// </summary>
    CANTSKIP
}
