/// <summary> Hears when a subscribed StateVariable changes </summary>
public interface IStateListener
{
    void OnStateChange();
}
