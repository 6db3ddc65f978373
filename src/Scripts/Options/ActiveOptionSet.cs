/*
 * Pairs an OptionSet with the layer it was added on, and gives the ordering OptionManager uses to
 * sort its active list.
 */
using System;
using UnityEngine;

[Serializable]
public class ActiveOptionSet
{
    public ActiveOptionSet(OptionSet set, OptionLayer layer)
    {
        Set = set;
        Layer = layer;
    }
    // Smaller = lower priority in active list
    public static int Compare(ActiveOptionSet a, ActiveOptionSet b)
    {
        // Priority decides first, and layer enum order only breaks ties. For example, priority 1
        // against 2 returns -1 whatever the layers are.
        if (a.Priority != b.Priority)
        {
            return a.Priority.CompareTo(b.Priority);
        }
        return a.Layer.CompareTo(b.Layer);
    }
    public OptionSet Set { get { return m_set; } set { m_set = value; } }
    /// <summary>
    /// Read live from the set asset, so changing m_priority alters the order at the next sort.
    /// </summary>
    public float Priority { get { return Set.m_priority; } }
    public OptionLayer Layer { get { return m_layer; } set { m_layer = value; } }
    [SerializeField] protected OptionSet m_set;
    [SerializeField] protected OptionLayer m_layer;
}
