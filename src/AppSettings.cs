/*
 * Holds the user settings record and persists it as an XML string in PlayerPrefs. The constructor
 * fills in defaults, Load replaces them with the stored copy when one exists, and Save stamps the
 * format version, serializes and flushes. On load, language tags are checked against I18n and
 * replaced with one matching the system language when unsupported.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class AppSettings
{
    const int SETTINGS_FILE_VERSION = 1;
    const string PREFS_SETTINGS_NAME = "__" + "fmPreferences";
    const string PREFS_LOCATION = "Saved Games";

    public class SettingsData
    {
        public int version; //to maintain backwards compatibility for your game
        public bool isSoundEnabled;
        public string languageTag;
        public ScreenOrientation orientation;
    }
    public SettingsData current;

    /// <summary>
    /// XmlSerializer stores these by name, and the integer order Auto, Vertical, Horizontal is the
    /// order the orientation selector steps through.
    /// </summary>
    public enum ScreenOrientation
    {
        Auto,
        Vertical,
        Horizontal
    }

    public AppSettings()
    {
        Default();
    }


    public void Save()
    {

        //update this version whenever the player values are changed
        current.version = SETTINGS_FILE_VERSION;

        var serializer = new XmlSerializer(typeof(SettingsData));
        string xmlString = "";

        using (var stringWriter = new StringWriter())
        {
            serializer.Serialize(stringWriter, current);
            xmlString = stringWriter.ToString();
        }

        //Guarda la variable con la llave
        PlayerPrefs.SetString(PREFS_SETTINGS_NAME, xmlString);
        // Writes PlayerPrefs to storage immediately rather than leaving it to the engine.
        PlayerPrefs.Save();
    }

    public bool Load()
    {
        //if key exists return values
        string xmlString = PlayerPrefs.GetString(PREFS_SETTINGS_NAME, "");
        // A missing key yields the empty default, and returning false tells the caller to write
        // defaults instead.
        if (string.IsNullOrEmpty(xmlString))
        {
            return false;
        }

        //convert xml-string to player data
        var serializer = new XmlSerializer(typeof(SettingsData));

        // DTDs are ignored and no resolver is set, so the stored string does not pull in external
        // entities or documents.
        var readerSettings = new XmlReaderSettings();
        readerSettings.DtdProcessing = DtdProcessing.Ignore;
        readerSettings.XmlResolver = null;
        current = (SettingsData)serializer.Deserialize(XmlReader.Create(new StringReader(xmlString), readerSettings));
        if (current == null)
        {
            return false;
        }

        // An unsupported stored tag is replaced in memory only; it is written back on the next
        // Save.
        if (!I18n.instance.IsLanguageSupported(current.languageTag))
        {
            current.languageTag = I18n.instance.GetSpportedOrDefaultLanguageTag(Application.systemLanguage);
        }
        return true;
    }

    public void Default()
    {
        current = new SettingsData();

        //CreatesSave Defaults
        current.version = SETTINGS_FILE_VERSION;
        current.isSoundEnabled = true;
        current.languageTag = I18n.instance.GetSpportedOrDefaultLanguageTag(Application.systemLanguage);
        current.orientation = ScreenOrientation.Auto;
    }
}
