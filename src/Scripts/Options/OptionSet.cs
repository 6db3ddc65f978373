/*
 * Stores a float priority together with the setters this set applies when it is visible.
 */
using UnityEngine;

public class OptionSet : ScriptableObject
{
    public float m_priority;
    public OptionSetter[] m_setters;
}
