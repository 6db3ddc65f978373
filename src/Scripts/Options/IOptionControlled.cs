/// <summary> A component enabled or not by the OptionControlled above it </summary>
public interface IOptionControlled
{
    void OnOptionChange();
}
