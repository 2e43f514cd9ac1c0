/*
 * Loads the language list at Awake and, at Start, the entries of the language chosen in the
 * settings. ChangeLanguage replaces the whole table and then raises onLanguageChange so listeners
 * can refresh. GetValue reads from that table, and helpers map a system language to a supported
 * tag and turn simple markup into rich text.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Texts of the current language, read from Resources/Languages: "Languages" lists the languages,
/// "&lt;tag&gt;" holds each one's entries. A missing key gives the key itself.
/// </summary>
public class I18n : MonoBehaviour
{
    public static I18n instance;
    private const string DEFAULT_LANGUAGE_TAG = "en";

    public List<Language> supportedLanguages;
    public string currentLanguageTag;
    public event Action onLanguageChange;

    private Dictionary<string, string> texts = new Dictionary<string, string>();

    private void Awake()
    {
        instance = this;
        supportedLanguages = FileStructureInterface.LoadList<Language>("Languages/Languages");
    }

    private void Start()
    {
        ChangeLanguage(AppController.instance.settings.current.languageTag);
    }

    public void ChangeLanguage(string tag)
    {
        // Cleared first, so keys missing from the new language fall back to the key instead of the
        // old text.
        texts.Clear();
        foreach (Entry e in FileStructureInterface.LoadList<Entry>("Languages/" + tag))
        {
            // The indexer assignment means a duplicate key keeps its last value instead of
            // throwing.
            texts[e.key] = e.value;
        }
        currentLanguageTag = tag;
        if (onLanguageChange != null)
            onLanguageChange();
    }

    public string GetValue(string key)
    {
        string value;
        // A null key skips the lookup, which would throw, and returns null.
        if (key != null && texts.TryGetValue(key, out value))
            return value;
        return key;
    }

    public bool IsLanguageSupported(string tag)
    {
        return supportedLanguages.Exists(x => x.tag == tag);
    }

    public string GetSpportedOrDefaultLanguageTag(SystemLanguage language)
    {
        Language found = supportedLanguages.Find(x => x.systemLanguage == language);
        // A system language with no matching entry falls back to "en".
        return found != null ? found.tag : DEFAULT_LANGUAGE_TAG;
    }

    /// <summary>
    /// "**x**" becomes "&lt;b&gt;x&lt;/b&gt;" and a written "\n" a new line.
    /// </summary>
    public static string ConvertToRichTxt(string text)
    {
        // The match is non-greedy, so "**a** and **b**" gives two bold runs, and a lone "**" stays
        // as it is.
        return Regex.Replace(text, @"\*\*(.+?)\*\*", "<b>$1</b>").Replace("\\n", "\n");
    }

    public class Language
    {
        public string tag;
        public string name;
        public int version;
        public SystemLanguage systemLanguage;

        public string GetTag()
        {
            return tag;
        }
    }

    public class Entry
    {
        [XmlAttribute]
        public string key;
        [XmlText]
        public string value;
    }
}
