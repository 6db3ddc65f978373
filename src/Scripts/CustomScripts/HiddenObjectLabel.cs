using UnityEngine;

/// <summary>
/// One entry of the list of objects to find: a name and how many objects under it are left.
/// </summary>
[AddComponentMenu("Hidden Object Scenes/Label")]
public class HiddenObjectLabel : MonoBehaviour
{
    public string Name
    {
        get { return m_name; }
    }

    /// <summary>One more object to find under this label (an extra label takes its name).</summary>
    public void Add(string name)
    {
        m_name = name;
        m_count++;
    }

    /// <summary>One object of this label was found.</summary>
    public void Remove()
    {
        m_count--;
    }

    /// <summary>Shows the name (with the count when more than one is left); true once none is left.</summary>
    public bool UpdateName()
    {
        string text = string.IsNullOrEmpty(m_name) ? string.Empty : LocalText.Get(m_name);
        m_text.Text = m_count > 1 ? text + " (" + m_count + ")" : text;
        return m_count <= 0;
    }

    public string m_name;
    public PixelCorrectSpriteText m_text;

    protected int m_count;
}
