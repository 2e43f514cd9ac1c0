using UnityEngine;

/// <summary>
/// Version numbers of the language texts, as listed in I18n's language list.
/// </summary>
public class I18nVersions : MonoBehaviour
{
    public static I18nVersions instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 0 for a tag that is not listed.
    /// </summary>
    public int GetApplicationLanguageVersionNuberForTag(string tag)
    {
        I18n.Language language = I18n.instance.supportedLanguages.Find(x => x.tag == tag);
        return language != null ? language.version : 0;
    }
}
