/// <summary> The kind of interaction an InteractTip shows: an index into InteractTipManager's icon prefabs </summary>
public enum InteractionType
{
    Look,
    Use,
    Move
}
