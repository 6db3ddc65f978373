/*
 * Loads the localization dictionary for one language. The language comes from the system UI
 * culture when detection is on, and falls back to the configured default when that language is not
 * available. The keys file and the language's values file are then paired line by line into
 * m_dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public partial class LocalText
{
    /// <summary> Reads the current language's dictionary: line i of English.txt is the key of line i of the language's file. </summary>
    protected static void LoadText()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // pt-PT keeps its full name so European Portuguese differs from two-letter pt; with
        // detection off, Unknown falls to the default unless listed as available.
        CurrentLanguage = LocalizationSettings.DetectLanguage
            ? FullSystemLanguageFromISO639(culture.Name == "pt-PT" ? culture.Name : culture.TwoLetterISOLanguageName)
            : FullSystemLanguage.Unknown;
        if (Array.IndexOf(LocalizationSettings.AvailableLanguages, CurrentLanguage.ToString()) < 0)
        {
            CurrentLanguage = (FullSystemLanguage)Enum.Parse(typeof(FullSystemLanguage), LocalizationSettings.DefaultLanguage);
        }
        // Made before the file check, so a failed load leaves an empty dictionary rather than a
        // stale or null one.
        m_dictionary = new Dictionary<string, string>();
        string valuesPath = Path.Combine(LocalizationPath, CurrentLanguage + kValuesExtension);
        if (!File.Exists(KeysPath) || !File.Exists(valuesPath))
        {
            Debug.LogError("Could not find dictionary: " + valuesPath);
            return;
        }
        string[] keys = File.ReadAllLines(KeysPath);
        string[] values = File.ReadAllLines(valuesPath);
        // Extra lines in the longer file are ignored; a repeated key keeps its last value.
        for (int i = 0; i < keys.Length && i < values.Length; i++)
        {
            m_dictionary[Stringx.InterpretEscapeStrings(keys[i])] = Stringx.InterpretEscapeStrings(values[i]);
        }
        Debug.Log("Loaded " + m_dictionary.Count + " " + CurrentLanguage + " texts");
    }
}
