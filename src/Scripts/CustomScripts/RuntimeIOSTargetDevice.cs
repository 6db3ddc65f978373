/// <summary> The iOS device the game behaves as when testing </summary>
public enum RuntimeIOSTargetDevice
{
    iPhone,
    iPad
}
