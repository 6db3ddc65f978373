/// <summary> A component that follows the state of the MetaState above it </summary>
public interface IMetaStateControlled
{
    MetaState Controller { set; }

    /// <summary> Called when the controller's state changes </summary>
    void OnMetaStateChange();

    /// <summary> Matches the component's per-state info to the controller's states </summary>
    void SyncToMetaState();
}
