/// <summary> A component on a ClickLauncher's object that may take its taps first, by priority </summary>
public interface IManagedInput
{
    /// <summary> Higher priorities are asked first </summary>
    int Priority { get; }

    /// <summary> Whether the component wants taps in the current state </summary>
    bool WantsInput { get; }

    /// <summary> Handles a tap; returns true when the tap was used up </summary>
    bool OnManagedInputUp();
}
