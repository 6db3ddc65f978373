/*
 * Exposes localization settings through static getters that all read one lazily loaded asset at
 * Resources path "Build Settings/LocalizationSettings". If that asset cannot be loaded, a fresh
 * instance is used instead. Its field defaults then apply: detection off, English as the default
 * and only available language, and the mode enum's default value.
 */
using UnityEngine;

public class LocalizationSettings : ScriptableObject
{
    public const string kLocalizationSettingsFile = "LocalizationSettings";
    protected static LocalizationSettings m_instance;
    [SerializeField] protected LocalizationMode m_mode;
    [SerializeField] protected bool m_detectLanguage = false;
    [SerializeField] protected string m_defaultLanguage = "English";
    [SerializeField] protected string[] m_availableLanguages = new string[] { "English" };
    protected static LocalizationSettings Instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed asset as null, so a destroyed cached
            // instance triggers a reload.
            if (m_instance == null)
            {
                m_instance = Resources.Load("Build Settings/" + kLocalizationSettingsFile, typeof(LocalizationSettings)) as LocalizationSettings;
                // The as cast gives null for a missing asset and for one of the wrong type, so
                // both cases fall back to defaults.
                if (!m_instance)
                {
                    Debug.LogError("Could not find LocalizationSettings in Resources! Default values used all around.");
                    m_instance = CreateInstance<LocalizationSettings>();
                }
            }
            return m_instance;
        }
    }
    public static LocalizationMode Mode
    {
        get { return Instance.m_mode; }
    }
    public static string DefaultLanguage
    {
        get { return Instance.m_defaultLanguage; }
    }
    public static string[] AvailableLanguages
    {
        get { return Instance.m_availableLanguages; }
    }
    public static bool DetectLanguage
    {
        get { return Instance.m_detectLanguage; }
    }
}
