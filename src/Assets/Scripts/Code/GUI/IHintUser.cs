/// <summary> A scene or puzzle that handles the hint button itself while registered with HintStatus </summary>
public interface IHintUser
{
    HintMode GetHintMode();

    HintUsageMode OnHintRequest();
}
