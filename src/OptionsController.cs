/*
 * Refreshes the options screen from the stored settings and opens the music credits link held by
 * ApplicationPlatformSpecyfics.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsController : MonoBehaviour
{
    public Toggle soundToggle;
    public ScreenOrientationSelector orientationSelector;

    public void Refresh()
    {
        soundToggle.isOn = AppController.instance.settings.current.isSoundEnabled;
        orientationSelector.Refresh();
    }

    public void MusicCreditsOpenURL()
    {
        Application.OpenURL(ApplicationPlatformSpecyfics.instance.musicCreditsURL);
    }
}
