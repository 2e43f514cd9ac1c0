/*
 * Shows the stored screen orientation as a localized label and cycles it through the AppSettings
 * enum, applying and saving each choice through AppController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ScreenOrientationSelector : MonoBehaviour
{
    public Text label;

    public void Refresh()
    {
        string langKey;
        switch (AppController.instance.settings.current.orientation)
        {
            case AppSettings.ScreenOrientation.Auto: langKey = "ScreenOrientationAuto"; break;
            case AppSettings.ScreenOrientation.Horizontal: langKey = "ScreenOrientationHoriz"; break;
            // Vertical, and any value outside the enum, uses the vertical label.
            default: langKey = "ScreenOrientationVert"; break;
        }
        label.text = I18n.instance.GetValue(langKey);
    }

    public void Previous()
    {
        int currentIndex = (int)AppController.instance.settings.current.orientation;
        --currentIndex;
        // Wraps using the number of enum names, which relies on the values running from 0 to n-1:
        // from Auto (0), Previous gives -1 and becomes Horizontal (2).
        if (currentIndex < 0)
        {
            currentIndex = Enum.GetNames(typeof(AppSettings.ScreenOrientation)).Length - 1;
        }
        AppController.instance.ScreenOrientationSet((AppSettings.ScreenOrientation)currentIndex);
        Refresh();
    }

    public void Next()
    {
        int allCount = Enum.GetNames(typeof(AppSettings.ScreenOrientation)).Length;
        int currentIndex = (int)AppController.instance.settings.current.orientation;
        ++currentIndex;
        // From Horizontal (2), Next gives 3, which equals the number of names, so it wraps to
        // Auto.
        if (currentIndex >= allCount)
        {
            currentIndex = 0;
        }
        AppController.instance.ScreenOrientationSet((AppSettings.ScreenOrientation)currentIndex);
        Refresh();
    }
}
