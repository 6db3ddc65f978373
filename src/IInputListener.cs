using UnityEngine;

/// <summary> Hears all of HybridInput's input </summary>
public interface IInputListener
{
    void InputDown(Vector2 inputPosition, GameObject hitObject);
    void InputDrag(Vector2 inputPosition, GameObject hitObject);
    void InputUp(Vector2 inputPosition, GameObject hitObject);
}
