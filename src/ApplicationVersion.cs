/*
 * Writes the app version and the language-data version for the current language into a label, and
 * rewrites it whenever I18n reports a language change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ApplicationVersion : MonoBehaviour
{
    public Text versionLabel;

    private void Start()
    {
        UpdateVersionLabel();
        I18n.instance.onLanguageChange += UpdateVersionLabel;
    }

    private void OnDestroy()
    {
        if (I18n.instance != null)
        {
            I18n.instance.onLanguageChange -= UpdateVersionLabel;
        }
    }

    void UpdateVersionLabel()
    {
        if (versionLabel != null)
        {
            int langVersion = I18nVersions.instance.GetApplicationLanguageVersionNuberForTag(AppController.instance.settings.current.languageTag);
            // For example, app version 1.4 with language version 7 gives v.1.4 (x.7).
            versionLabel.text = "v." + Application.version
                + " (x." + langVersion + ")";
        }
    }

}
