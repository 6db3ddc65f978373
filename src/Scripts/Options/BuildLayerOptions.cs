/*
 * Lazily loads a list of option sets from Resources "Build Settings/BuildLayerOptions", falling
 * back to an empty instance when it is missing. OptionManager.Awake adds these sets to the Build
 * layer after its default sets, so they replace defaults of equal priority.
 */
using UnityEngine;

public class BuildLayerOptions : ScriptableObject
{
    public const string kFile = "BuildLayerOptions";
    protected static BuildLayerOptions m_instance;
    /// <summary>
    /// Starts as an empty array, so the fallback instance yields nothing to iterate instead of
    /// null.
    /// </summary>
    [SerializeField] protected OptionSet[] m_sets = new OptionSet[0];
    protected static BuildLayerOptions Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = Resources.Load("Build Settings/" + kFile, typeof(BuildLayerOptions)) as BuildLayerOptions;
                if (!m_instance)
                {
                    Debug.LogError("Could not find " + kFile + " in Resources! Default values used all around!");
                    m_instance = CreateInstance<BuildLayerOptions>();
                }
            }
            return m_instance;
        }
    }
    public static OptionSet[] OptionSets
    {
        get { return Instance.m_sets; }
    }
}
