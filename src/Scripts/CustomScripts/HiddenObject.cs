/*
 * A findable item whose tap hands it to HiddenObjectScene.GetObject; the scene sets ChosenIndex to
 * -1 while it is unchosen or found.
 */
using UnityEngine;


[AddComponentMenu("Activity/Hidden Object Scene/Hidden Object")]
[RequireComponent(typeof(Sprite), typeof(Animation))]
public class HiddenObject : MonoBehaviour
{
    public string PrettyName
    {
        get { return m_name; }
    }

    public int ChosenIndex
    {
        get;
        set;
    }

    public void OnInputDown(Vector2 position)
    {
        HiddenObjectScene.GetObject(this);
    }

    public string m_name;
}
