/*
 * One step of a setup, save or load sequence, described by a localized i18n key.
 */
using UnityEngine;

public class BoardSetupStep : MonoBehaviour
{
    public enum Type
    {
        Setup,
        Save,
        Load
    }
    public string i18nKey;
    public Type type;

    public string GetDescription()
    {
        return I18n.instance.GetValue(i18nKey);
    }
}
