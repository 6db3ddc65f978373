/// <summary> Where an option set comes from; a later layer wins over an earlier one at the same priority </summary>
public enum OptionLayer
{
    Build,
    Global,
    Profile
}
