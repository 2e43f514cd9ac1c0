/*
 * Steps the app language backwards or forwards through I18n's supported list with wrap-around,
 * saving the choice in settings before I18n switches to it.
 */
using UnityEngine;
using UnityEngine.UI;


public class LanguageSelector : MonoBehaviour
{

    public void Previous()
    {
        // If the current tag is not in the list, the index is -1, so Previous wraps to the last
        // language and Next lands on the first.
        int currentIndex = I18n.instance.supportedLanguages.FindLastIndex(x => x.GetTag() == I18n.instance.currentLanguageTag);
        --currentIndex;
        if( currentIndex < 0 )
        {
            currentIndex = I18n.instance.supportedLanguages.Count - 1;
        }
        AppController.instance.settings.current.languageTag = I18n.instance.supportedLanguages[currentIndex].GetTag();
        AppController.instance.settings.Save();
        I18n.instance.ChangeLanguage(AppController.instance.settings.current.languageTag);
    }

    public void Next()
    {
        int currentIndex = I18n.instance.supportedLanguages.FindLastIndex(x => x.GetTag() == I18n.instance.currentLanguageTag);
        ++currentIndex;
        if (currentIndex >= I18n.instance.supportedLanguages.Count)
        {
            currentIndex = 0;
        }
        AppController.instance.settings.current.languageTag = I18n.instance.supportedLanguages[currentIndex].GetTag();
        AppController.instance.settings.Save();
        I18n.instance.ChangeLanguage(AppController.instance.settings.current.languageTag);
    }



}
