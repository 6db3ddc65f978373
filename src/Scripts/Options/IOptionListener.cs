/// <summary> Hears when a subscribed Option changes in the OptionManager </summary>
public interface IOptionListener
{
    void OnOptionChange();
}
