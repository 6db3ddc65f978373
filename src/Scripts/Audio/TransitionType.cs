/// <summary> A standard set of transition sounds that TransitionSounds plays </summary>
public enum TransitionType
{
    Indoor,
    Outdoor
}
