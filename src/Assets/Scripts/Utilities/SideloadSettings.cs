/*
 * Exposes sideloading configuration, stored in a ScriptableObject asset, as static read-only
 * properties. Each property reads through one lazily loaded shared instance, so no setup call is
 * needed before the first read.
 */
using UnityEngine;

public class SideloadSettings : ScriptableObject {
    public const string kSideloadSettingsFile = "SideloadSettings";
    protected static SideloadSettings m_instance;

    [SerializeField]
    protected bool m_enableSideloading;
    [SerializeField]
    protected string m_rootURL;
    [SerializeField]
    protected string[] m_gameInitPrefabNames;
    [SerializeField]
    protected string m_gameInitBundleName;
    [SerializeField]
    protected string[] m_sceneBundleNames;

    protected static SideloadSettings Instance {
        get {
            if(m_instance == null) {
			    // The asset is looked up under "Build Settings/" in Resources on first access, and
			    // the result is cached so later reads skip the lookup.
			    m_instance = Resources.Load ("Build Settings/" + kSideloadSettingsFile, typeof (SideloadSettings)) as SideloadSettings;
                if(!m_instance) {
                    Debug.LogError("Could not find SideloadSettings in Resources! Default values used all around!");
                    // The fallback is a fresh instance, so sideloading stays disabled because the
                    // bool defaults to false.
                    m_instance = CreateInstance<SideloadSettings>();
                }
            }
            return m_instance;
        }
    }
    public static bool EnableSideloading {
        get { return Instance.m_enableSideloading; }
    }
    public static string RootURL {
        get { return Instance.m_rootURL; }
    }
    /// <summary>
    /// Returns the shared array itself, so a caller that changes its elements changes them for
    /// every later reader.
    /// </summary>
    public static string[] GameInitPrefabNames {
        get { return Instance.m_gameInitPrefabNames; }
    }
    public static string GameInitBundleName {
        get { return Instance.m_gameInitBundleName; }
    }
    public static string[] SceneBundleNames {
        get { return Instance.m_sceneBundleNames; }
    }
}
