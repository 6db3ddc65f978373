/// <summary> How a hint user used a hint request: consumed the charge, passed it on to the challenge graph, or for free </summary>
public enum HintUsageMode
{
    CONSUME,
    FALLTHROUGH,
    /// <summary>
    /// PuzzleBase answers FREE until its skip time has passed.
    /// </summary>
    FREE
}
