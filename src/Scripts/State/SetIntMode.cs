/// <summary> What a StateVariableSetter does to a StateInt </summary>
public enum SetIntMode
{
    Increment,
    Set
}
