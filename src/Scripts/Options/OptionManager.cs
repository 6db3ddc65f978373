/*
 * Registers listeners per option and keeps the active option sets, each tagged with a layer, plus
 * the subset treated as visible. Add and Remove edit the active list. EndBatching sorts it,
 * rebuilds the visible sets, runs each option's winning setter, then saves the Global layer to
 * options.ini and the Profile layer through the current profile. Awake must run first: the static
 * entry points log and bail out until Initialized. Batching lets many Add and Remove calls share
 * one sort and re-evaluation.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System;

[AddComponentMenu("")]
public class OptionManager : MonoBehaviour, IProfileData
{
    public const string kPath = "Assets/Resources/TitleInitPrefabs/_Option Manager.prefab";
    private static Dictionary<Option, List<IOptionListener>> m_listeners;
    private static List<ActiveOptionSet> m_activeOptionSets;
    private static ActiveOptionSet[] m_visibleOptionSets;
    /// <summary>
    /// True while a batch is open. Add and Remove read it to decide whether they own the batch and
    /// must end it.
    /// </summary>
    private static bool m_batchNotifications = false;
    /// <summary>
    /// Options targeted by any setter in the master list. Only these are re-evaluated.
    /// </summary>
    private static HashSet<Option> m_allOptions;
    private static Dictionary<string, OptionSet> m_allOptionSetsByName;
    /// <summary>
    /// Dirty flags for the two saved layers, cleared by EndBatching once it has handled them.
    /// </summary>
    private static bool saveGlobal;
    private static bool saveProfile;

    public static string GlobalFilePath
    {
        get { return Path.Combine(Paths.GameAppDataPath, "options.ini"); }
    }
    public OptionSet[] m_defaultBuildLayer;
    /// <summary>
    /// Sets listed here are the only ones whose names can be resolved when loading a layer from
    /// text.
    /// </summary>
    public OptionSet[] m_masterSetList;

    public static bool Initialized { get; protected set; }

    public string FileName
    {
        get { return "profileOptions"; }
    }

    public static void Subscribe(Option option, IOptionListener subscriber)
    {
        if (!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        if (option == null)
        {
            Debug.LogError("Cannot subscribe to null option, " + subscriber.ToString());
            return;
        }
        if (!m_listeners.ContainsKey(option))
        {
            m_listeners[option] = new List<IOptionListener>();
        }
        // Duplicate subscriptions are ignored, so one Unsubscribe fully removes a listener.
        if (!m_listeners[option].Contains(subscriber))
        {
            m_listeners[option].Add(subscriber);
        }
    }
    public static void Unsubscribe(Option option, IOptionListener unsubscriber)
    {
        if (!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        if (option == null)
        {
            Debug.LogError("Cannot unsubscribe from null option, " + unsubscriber.ToString());
            return;
        }
        // Removing a listener that was never added does nothing.
        if (m_listeners.ContainsKey(option))
        {
            m_listeners[option].Remove(unsubscriber);
        }
    }
    public static void NotifySubscribers(Option option)
    {
        if (!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        if (m_listeners.ContainsKey(option))
        {
            // Iterates a copy so listeners may subscribe or unsubscribe inside their callback
            // without breaking the enumeration.
            List<IOptionListener> listeners = new List<IOptionListener>(m_listeners[option]);
            foreach (IOptionListener listener in listeners)
            {
                listener.OnOptionChange();
            }
        }
    }
    public static void Add(OptionSet optionSet, OptionLayer layer, bool dontSerialize = false)
    {
        if (!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        // Add owns the batch only if none was open. Otherwise sorting and re-evaluation wait for
        // the caller's EndBatching.
        bool shouldBatch = !m_batchNotifications;
        
        // Start batching so that the sorting isn't run after each single addition.
        if (!m_batchNotifications)
        {
            StartBatching();
        }
        
        // If there's a set of the same priority and layer, replace it with what's getting added.
        ActiveOptionSet sameOptionSet = m_activeOptionSets.Find(x => (x.Priority == optionSet.m_priority) && (x.Layer == layer));
        if (sameOptionSet != null)
        {
            // Batching is already on here, so this Remove does not end the batch.
            Remove(sameOptionSet.Set, layer, dontSerialize);
        }
        
        m_activeOptionSets.Add(new ActiveOptionSet(optionSet, layer));

        // Build layer changes never mark a save; only Global and Profile do.
        if (!dontSerialize)
        {
            if (layer == OptionLayer.Global)
            {
                saveGlobal = true;
            }
            else if (layer == OptionLayer.Profile)
            {
                saveProfile = true;
            }
        }
        
        if (shouldBatch)
        {
            EndBatching();
        }
    }
    public static void Remove(OptionSet optionSet, OptionLayer layer, bool dontSerialize = false)
    {
        if (!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        bool shouldBatch = !m_batchNotifications;
                
        // Removes every entry matching both set and layer. When called outside a batch,
        // EndBatching below runs even if nothing matched.
        if (m_activeOptionSets.RemoveAll(x => (x.Set == optionSet) && (x.Layer == layer)) > 0)
        {
            
            // Start batching only if something is actually getting removed.
            if (!m_batchNotifications)
            {
                StartBatching();
            }
            if (!dontSerialize)
            {
                if (layer == OptionLayer.Global)
                {
                    saveGlobal = true;
                }
                else if (layer == OptionLayer.Profile)
                {
                    saveProfile = true;
                }
            }
        }
        
        if (shouldBatch)
        {
            EndBatching();
        }
    }
    public static void StartBatching()
    {
        if (!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        // Not counted, so nested StartBatching calls are closed by the first EndBatching.
        m_batchNotifications = true;
    }
    public static void EndBatching()
    {
        if (!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        // Must sort first, because ReEvaluate reads m_visibleOptionSets through GetPrioritySetter.
        // The batch flag is cleared before re-evaluation.
        SortActiveOptionSets();

        m_batchNotifications = false;
        ReevaluateOptions();
        
        if (saveGlobal)
        {
            Debug.Log("Global-layer options changed, saving options file");
            // Writes one set name per line, in sorted active-list order.
            File.WriteAllLines(GlobalFilePath, GetLayerContents(OptionLayer.Global));
            saveGlobal = false;
        }
        if (saveProfile)
        {
            if (ProfileManager.CurrentProfile != null)
            {
                Debug.Log("Profile-layer options changed, saving profile");
                ProfileManager.CurrentProfile.Save();
            }
            else
            {
                Debug.LogError("Can't save Profile-layer options, no profile");
            }
            // Cleared even when there is no profile, so the unsaved change is not retried later.
            saveProfile = false;
        }
    }

    public static ActiveOptionSet[] GetActiveOptionSets()
    {
        if (m_activeOptionSets != null)
        {
            // Returns a copy, and an empty array before Awake.
            return m_activeOptionSets.ToArray();
        }
        return new ActiveOptionSet[0];
    }

    // Returns string[] ready for file IO
    protected static string[] GetLayerContents(OptionLayer layer)
    {
        // Stores asset names, which LoadToLayer maps back through m_allOptionSetsByName. A set
        // missing from m_masterSetList can be written out but not read back.
        List<OptionSet> optionSetsInLayer = m_activeOptionSets.FindAll(x => (x.Layer == layer)).ConvertAll(x => x.Set);
        string[] result = new string[optionSetsInLayer.Count];
        for(int i = 0; i < optionSetsInLayer.Count; i++)
        {
            result[i] = optionSetsInLayer[i].name;
        }
        return result;
    }
    protected static void ClearLayer(OptionLayer layer)
    {
        // Does not re-sort or mark a save; callers rely on EndBatching for that.
        m_activeOptionSets.RemoveAll(x => x.Layer == layer);
    }
    protected void LoadToLayer(string[] optionNames, OptionLayer layer)
    {
        // Each Add joins the open batch if there is one. dontSerialize keeps a load from marking
        // its own layer dirty, and unknown names are logged and skipped.
        for (int i = 0; i < optionNames.Length; i++)
        {
            if (m_allOptionSetsByName.ContainsKey(optionNames[i]))
            {
                Add(m_allOptionSetsByName[optionNames[i]], layer, dontSerialize:true);
            }
            else
            {
                Debug.LogError("No Option Set found with name " + optionNames[i]);
            }
        }
    }
    public static OptionSetter GetPrioritySetter(Option o)
    {
        if (!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return null;
        }
        // Number of layers should be small enough that linear search is alright.
        for (int i = m_visibleOptionSets.Length - 1; i >= 0; i--)
        {
            OptionSet currentSet = m_visibleOptionSets[i].Set;
            for (int j = 0; j < currentSet.m_setters.Length; j++)
            {
                if (currentSet.m_setters[j].Relevant() == o)
                {
                    return currentSet.m_setters[j];
                }
            }
        }
        return null;
    }
    // I. Figure out which deactivated OptionSets should be interpreted as possibly visible.
    // This lets setters in sets hidden by higher-priority-but-deactivated sets continue notifying OptionControlled.
    protected static void SortActiveOptionSets()
    {
        if (!Initialized)
        {
            Debug.LogError("Option Manager still uninitialized!");
            return;
        }
        // Lowest priority to highest
        m_activeOptionSets.Sort(ActiveOptionSet.Compare);
        // Set all behind each unique priority # as visible, from lowest to greatest, excepting the highest one.
        // Setters will run in order so that hidden objects always get their enabled/visible states overwritten by OptionSetters.
        List<ActiveOptionSet> visibleOptionSets = new List<ActiveOptionSet>(m_activeOptionSets.Count);
        // Keeps the last entry of each priority group, which is the highest layer within that
        // priority. For example, sorted [1 Build, 1 Global, 3 Build, 3 Profile] yields visible [1
        // Global, 3 Profile].
        for (int i = 0; i < m_activeOptionSets.Count - 1; i++)
        {
            if (m_activeOptionSets[i].Priority != m_activeOptionSets[i + 1].Priority)
            {
                visibleOptionSets.Add(m_activeOptionSets[i]);
            }
        }
        // Set the last one as visible unconditionally.
        if (m_activeOptionSets.Count > 0)
        {
            // The final entry is always visible, including when it is the only one.
            visibleOptionSets.Add(m_activeOptionSets[m_activeOptionSets.Count - 1]);
        }
        m_visibleOptionSets = visibleOptionSets.ToArray();
    }
    protected static void ReevaluateOptions()
    {
        // II. Iterate through all options, applying the priority setter to each.
        foreach (Option o in m_allOptions)
        {
            // Each ReEvaluate may change a value and notify its listeners synchronously during
            // this loop.
            o.ReEvaluate();
        }
    }

    public string[] SaveToStrings()
    {
        return GetLayerContents(OptionLayer.Profile);
    }
    public void LoadFromStrings(string[] data)
    {
        StartBatching();
        // Replaces the whole Profile layer in one batch. Clearing and loading mark no profile
        // save, though a pending Global save still runs in EndBatching.
        ClearLayer(OptionLayer.Profile);
        LoadToLayer(data, OptionLayer.Profile);
        EndBatching();
    }

    protected void Awake()
    {
        // Registers for profile data before the static collections exist.
        UserProfile.RegisterData(this);

        m_listeners = new Dictionary<Option, List<IOptionListener>>();
        m_activeOptionSets = new List<ActiveOptionSet>();
        m_allOptions = new HashSet<Option>();
        m_allOptionSetsByName = new Dictionary<string, OptionSet>();

        // Record list of all masters
        foreach (OptionSet os in m_masterSetList)
        {
            // Duplicate names are logged, and the later set overwrites the earlier entry.
            if (m_allOptionSetsByName.ContainsKey(os.name))
            {
                Debug.LogError("Duplicate option set name: " + os.name);
            }
            m_allOptionSetsByName[os.name] = os;
            foreach (OptionSetter setter in os.m_setters)
            {
                if (setter.Relevant() != null)
                {
                    m_allOptions.Add(setter.Relevant());
                }
            }
        }

        // Set before the Add calls below, which would otherwise return early.
        Initialized = true;

        // One batch covers all startup layers, so sorting and evaluation run once at the
        // EndBatching call.
        StartBatching();

        // Setup default layer
        foreach (OptionSet os in m_defaultBuildLayer)
        {
            Add(os, OptionLayer.Build);
        }

        // Evaluate build options
        // Note: BuildLayerOptions are added after the default build layer, so they replace
        // default sets of the same priority. This way one build of the game can use
        // certain options and another build different ones.
        foreach (OptionSet os in BuildLayerOptions.OptionSets)
        {
            Add(os, OptionLayer.Build);
        }

        // Evaluate global layer
        if (File.Exists(GlobalFilePath))
        {
            // Loads the Global layer from the saved file. The Profile layer arrives separately
            // through LoadFromStrings.
            LoadToLayer(File.ReadAllLines(GlobalFilePath), OptionLayer.Global);
        }
        
        EndBatching();
    }
}
