/// <summary> Per-state info that is linked to one MetaStateInfo by its id </summary>
public interface IMetaStateLinked
{
    int StateID { get; set; }
}
