/*
 * Resolves display text by key from a static dictionary, and the mode in LocalizationSettings
 * decides what a missing key returns. As a scene component it copies each available language file
 * from the streaming-assets localization folder into the persistent-data localization folder, and
 * then loads the next scene. Start runs the copy coroutine to completion, waits one more frame,
 * and hands m_nextScene to Node.LoadNode. The dictionary is filled lazily by LoadText the first
 * time TextDictionary is read.
 */
using UnityEngine;
// UI properties
using Rect = UnityEngine.Rect;
using TextAnchor = UnityEngine.TextAnchor;
using Color = UnityEngine.Color;
// File manipulation
using System.IO;
using Encoding = System.Text.Encoding;
// Async read & write
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class LocalText : MonoBehaviour
{
    // File paths
    protected const string kLocalizationFolder = "Localization";
    /// <summary>
    /// The keys file is the English one, so KeysPath resolves to
    /// persistentDataPath/Localization/English.txt.
    /// </summary>
    protected const string kKeysLanguage = "English";
    protected const string kBlankLanguage = "Blank";
    protected const string kValuesExtension = ".txt";
    // Localization strings
    protected const string kMissingKeyString = "<key not found>";
    protected const string kUnknownLanguage = "Unknown";
    // Main dictionary
    protected static Dictionary<string, string> m_dictionary;
    [SerializeField] protected string m_nextScene;
    /// <summary>
    /// True only when the current language is Chinese, Korean or Japanese.
    /// </summary>
    public static bool UseAsiaticWordWrap
    {
        get
        {
            return (CurrentLanguage == FullSystemLanguage.Chinese)
                || (CurrentLanguage == FullSystemLanguage.Korean)
                || (CurrentLanguage == FullSystemLanguage.Japanese);
        }
    }
    public static FullSystemLanguage CurrentLanguage { get; protected set; }
    public static string KeysPath
    {
        get { return Path.Combine(LocalizationPath, kKeysLanguage + kValuesExtension); }
    }
    public static string BlankValuesPath
    {
        get { return Path.Combine(LocalizationPath, kBlankLanguage + kValuesExtension); }
    }
    /// <summary>
    /// Every path built here sits under Application.persistentDataPath, and CopyDictionariesAsync
    /// creates this folder before writing into it.
    /// </summary>
    public static string LocalizationPath
    {
        get { return Path.Combine(Application.persistentDataPath, kLocalizationFolder); }
    }
    public static string AndroidOriginPath
    {
        get { return Path.Combine(Paths.StreamingAssetsPath, kLocalizationFolder); }
    }
    /// <summary>
    /// The first read calls LoadText, and every later read reuses the cached dictionary. If
    /// m_dictionary were still null after LoadText, this would return null and the ContainsKey call
    /// in Get would throw.
    /// </summary>
    protected static Dictionary<string, string> TextDictionary
    {
        get { if (m_dictionary == null) { LoadText(); } return m_dictionary; }
    }
    
    /// <summary>
    /// Disabled mode returns the key unchanged before TextDictionary is touched, so no load happens
    /// in that mode. A key that is present returns its value. A missing key returns the key itself
    /// in Development mode and "&lt;key not found&gt;" in any other mode. For example, in
    /// Development Get("title") with no entry returns "title".
    /// </summary>
    public static string Get(string key)
    {
        if (LocalizationSettings.Mode == LocalizationMode.Disabled)
        {
            return key;
        }
        if (TextDictionary.ContainsKey(key))
        {
            return TextDictionary[key];
        }
        else if (LocalizationSettings.Mode == LocalizationMode.Development)
        {
            return key;
        }
        else
        {
            return kMissingKeyString;
        }
    }
    /// <summary>
    /// The match is exact and case-sensitive, so region forms not listed here, such as "en-US", log
    /// a message and return Unknown. "zh", "zh-Hans" and "zh-Hant" all map to Chinese. Plain "pt"
    /// means Brazilian Portuguese, while "pt-PT" means Portuguese (Portugal). "bs", "hr" and "sr"
    /// share SerboCroatian.
    /// </summary>
    protected static FullSystemLanguage FullSystemLanguageFromISO639(string code)
    {
        switch (code)
        {
            case "af"    : return FullSystemLanguage.Afrikaans;
            case "ar"    : return FullSystemLanguage.Arabic;
            case "eu"    : return FullSystemLanguage.Basque;
            case "be"    : return FullSystemLanguage.Belarusian;
            case "bg"    : return FullSystemLanguage.Bulgarian;
            case "ca"    : return FullSystemLanguage.Catalan;
            case "zh"    :
            case "zh-Hans":
            case "zh-Hant": return FullSystemLanguage.Chinese;
            case "cs"    : return FullSystemLanguage.Czech;
            case "da"    : return FullSystemLanguage.Danish;
            case "nl"    : return FullSystemLanguage.Dutch;
            case "en"    : return FullSystemLanguage.English;
            case "et"    : return FullSystemLanguage.Estonian;
            case "fo"    : return FullSystemLanguage.Faroese;
            case "fi"    : return FullSystemLanguage.Finnish;
            case "fr"    : return FullSystemLanguage.French;
            case "de"    : return FullSystemLanguage.German;
            case "el"    : return FullSystemLanguage.Greek;
            case "he"    : return FullSystemLanguage.Hebrew;
            case "hu"    : return FullSystemLanguage.Hungarian;
            case "is"    : return FullSystemLanguage.Icelandic;
            case "id"    : return FullSystemLanguage.Indonesian;
            case "it"    : return FullSystemLanguage.Italian;
            case "ja"    : return FullSystemLanguage.Japanese;
            case "ko"    : return FullSystemLanguage.Korean;
            case "lv"    : return FullSystemLanguage.Latvian;
            case "lt"    : return FullSystemLanguage.Lithuanian;
            case "no"    : return FullSystemLanguage.Norwegian;
            case "pl"    : return FullSystemLanguage.Polish;
            case "pt"    : return FullSystemLanguage.PortugueseBrazil;
            case "pt-PT" : return FullSystemLanguage.PortuguesePortugal;
            case "ro"    : return FullSystemLanguage.Romanian;
            case "ru"    : return FullSystemLanguage.Russian;
            case "bs"    :
            case "hr"    :
            case "sr"    : return FullSystemLanguage.SerboCroatian;
            case "sk"    : return FullSystemLanguage.Slovak;
            case "sl"    : return FullSystemLanguage.Slovenian;
            case "es"    : return FullSystemLanguage.Spanish;
            case "sv"    : return FullSystemLanguage.Swedish;
            case "th"    : return FullSystemLanguage.Thai;
            case "tr"    : return FullSystemLanguage.Turkish;
            case "uk"    : return FullSystemLanguage.Ukrainian;
            case "vi"    : return FullSystemLanguage.Vietnamese;
            default:
                Debug.Log("Language code unknown: " + code);
                return FullSystemLanguage.Unknown;
        }
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine. A failed copy ends CopyDictionariesAsync
    /// early, but the next scene still loads afterwards.
    /// </summary>
    protected IEnumerator Start()
    {
        yield return StartCoroutine(CopyDictionariesAsync());
        yield return null;
        Node.LoadNode(m_nextScene);
    }

    /// <summary>
    /// The first read or write failure stops the loop. Files copied for earlier languages stay
    /// written, and later languages are skipped.
    /// </summary>
    protected IEnumerator CopyDictionariesAsync()
    {
        try
        {
            // Create target folder
            Directory.CreateDirectory(LocalizationPath);
        }
        catch (Exception e)
        {
            Debug.LogError("Couldn't create Android localization path: " + e);
            yield break;
        }
        foreach (string language in LocalizationSettings.AvailableLanguages)
        {
            string originPath = Path.Combine(AndroidOriginPath, language + kValuesExtension);
            string destinationPath = Path.Combine(LocalizationPath, language + kValuesExtension);
            // Read dictionary from the APK
            using WWW www = new WWW(originPath);
            yield return www;
            // A non-null error string means the read failed, and the copy stops here.
            if (www.error != null)
            {
                Debug.LogError("Could not read dictionary: " + originPath);
                yield break;
            }
            // Write dictionary to a file in Application.persistentDataPath
            try
            {
                // Overwrites any existing file at the destination, so each run refreshes every
                // copied language.
                File.WriteAllText(destinationPath, www.text);
            }
            catch (Exception e)
            {
                Debug.LogError("Could not write dictionary: " + e);
                yield break;
            }
        }
        // Reached only when every language was copied, so the count is the full length of the
        // list.
        Debug.Log("Copied " + LocalizationSettings.AvailableLanguages.Length + " dictionaries");
    }
}
