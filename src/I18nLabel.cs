using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Puts the text of key into the Text or TextMeshProUGUI of its object, and again on each language change.
/// </summary>
public class I18nLabel : MonoBehaviour
{
    public string key;

    private void Start()
    {
        I18n.instance.onLanguageChange += Refresh;
        Refresh();
    }

    private void OnEnable()
    {
        Refresh();
    }

    private void OnDestroy()
    {
        if (I18n.instance != null)
            I18n.instance.onLanguageChange -= Refresh;
    }

    private void Refresh()
    {
        // A label can be enabled before I18n wakes up or before its key is set; Start fills it then.
        if (I18n.instance == null || string.IsNullOrEmpty(key))
            return;
        string value = I18n.instance.GetValue(key);
        Text text = GetComponent<Text>();
        if (text != null)
            text.text = value;
        TextMeshProUGUI tmp = GetComponent<TextMeshProUGUI>();
        if (tmp != null)
            tmp.text = value;
    }
}
