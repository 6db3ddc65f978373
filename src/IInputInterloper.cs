using UnityEngine;

/// <summary> Takes HybridInput's input before any collider; returning true keeps it from going on </summary>
public interface IInputInterloper
{
    bool InputDown(Vector2 inputPosition, GameObject hitObject);
    bool InputDrag(Vector2 inputPosition, GameObject hitObject);
    bool InputUp(Vector2 inputPosition, GameObject hitObject);
}
