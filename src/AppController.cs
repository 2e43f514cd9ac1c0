/*
 * Owns the app's persisted AppSettings and applies them to the engine. Awake loads the settings,
 * or saves defaults when none exist, then pushes the stored sound and orientation values through
 * SoundToggle and ScreenOrientationSet. Both setters apply a value at once, but they save it only
 * when it differs from the stored one; ScreenOrientationSet also raises onScreenOrientationSet
 * only in that case. The instance getter creates a host GameObject on first use if the scene has
 * none.
 */
using System;
using UnityEngine;

public class AppController : MonoBehaviour
{
    private static AppController _instance;
    public AppSettings settings;

    public static AppController instance
    {
        get
        {
            // Instance required for the first access, 
            // even if the script were not added to the game object.
            if (_instance == null)
            {
                var go = new GameObject("AppController(CreateAutomaticallyFromScript(Empty ERROR)");
                // AddComponent runs Awake at once, so the settings are loaded before this getter
                // returns.
                _instance = go.AddComponent<AppController>();
            }
            return _instance;
        }
    }

    public event Action<UnityEngine.ScreenOrientation> onScreenOrientationSet;

    public void SoundToggle(bool isOn)
    {
        // The listener is paused whenever sound is off, even when the stored flag already matches,
        // so startup can call this just to apply the saved state.
        AudioListener.pause = !isOn;
        if(isOn != settings.current.isSoundEnabled)
        {
            settings.current.isSoundEnabled = isOn;
            settings.Save();
        }
    }

    public void ScreenOrientationSet(AppSettings.ScreenOrientation newOrientation)
    {
        UnityEngine.ScreenOrientation realScreenOrientation;
        // Only handheld devices honour the chosen orientation; every other device type gets
        // LandscapeLeft, though the choice is still stored and saved below.
        if(SystemInfo.deviceType == DeviceType.Handheld)
        {
            switch (newOrientation)
            {
                case AppSettings.ScreenOrientation.Auto: realScreenOrientation = UnityEngine.ScreenOrientation.AutoRotation; break;
                case AppSettings.ScreenOrientation.Horizontal: realScreenOrientation = UnityEngine.ScreenOrientation.LandscapeLeft; break;
                default: realScreenOrientation = UnityEngine.ScreenOrientation.Portrait; break;
            }
        }
        else
        {
            realScreenOrientation = UnityEngine.ScreenOrientation.LandscapeLeft;
        }
        Screen.orientation = realScreenOrientation;
        if (settings.current.orientation != newOrientation)
        {
            settings.current.orientation = newOrientation;
            // The event carries the engine orientation actually applied, not the setting, so on
            // non-handheld devices listeners receive LandscapeLeft.
            onScreenOrientationSet.SafeInvoke(realScreenOrientation);
            settings.Save();
        }
    }

    public void MinimizeApp()
    {
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    #region Unity com.

    // Use this for initialization
    private void Awake()
    {
        SettingsInit();
        _instance = this;
    }

    private void SettingsInit()
    {
        //Create Settings
        settings = new AppSettings();

        if (!settings.Load())
        {
            settings.Save();
        }

        // Passing the stored values makes the change checks in both setters false, so these calls
        // only apply sound and orientation to the engine, without saving again or raising the
        // event.
        SoundToggle(settings.current.isSoundEnabled);
        ScreenOrientationSet(settings.current.orientation);
    }

    private void SettingsSave()
    {
        settings.Save();
    }
    #endregion
}
