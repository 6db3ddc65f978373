/// <summary> What a StateVariableSetter does to a StateBool </summary>
public enum SetBoolMode
{
    SetTrue,
    SetFalse
}
