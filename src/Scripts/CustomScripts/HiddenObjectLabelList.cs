/*
 * Pairs a list's labels with their strikeout sprites; HiddenObjectScene uses one index into both
 * arrays, so their order must match.
 */
using UnityEngine;


[AddComponentMenu("Hidden Object Scenes/Label List")]
public class HiddenObjectLabelList : MonoBehaviour
{
    public HiddenObjectLabel[] Labels
    {
        get
        {
            return m_labels;
        }
    }

    public Sprite[] Strikeouts
    {
        get
        {
            return m_strikeouts;
        }
    }

    [SerializeField]
    private HiddenObjectLabel[] m_labels;

    [SerializeField]
    private Sprite[] m_strikeouts;
}
