/*
 * Shows UI objects meant for the current device class and hides the rest. In Awake, objects in
 * mobileElements stay active only on handheld devices, and objects in desktopElements only on
 * other devices. It also acts as a lazily created singleton holding the music credits link that
 * the options screen opens.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplicationPlatformSpecyfics : MonoBehaviour
{
    static ApplicationPlatformSpecyfics _instance;

    public List<GameObject> mobileElements;
    public List<GameObject> desktopElements;

    public string musicCreditsURL;

    public static ApplicationPlatformSpecyfics instance
    {
        get
        {
            // Instance required for the first access, // even if the script were not added to the game object.
            if (_instance == null)
            {
                // Create a new game object
                var go = new GameObject("ApplicationPlatformSpecyfics(CreateAutomaticallyFromScript(Empty ERROR)");
                _instance = go.AddComponent<ApplicationPlatformSpecyfics>();
            }
            return _instance;
        }
   }

    private void Awake()
    {
        // The instance is set before the lists are processed, so this scene copy replaces any one
        // the getter created earlier.
        _instance = this;
        PreparePlatformSpecificElements();
    }

    public void QuitApp()
    {
        Application.Quit();
    }

    void PreparePlatformSpecificElements()
    {
        bool isMobilePlatform = SystemInfo.deviceType == DeviceType.Handheld;
        foreach (var item in mobileElements)
        {
            item.SetActive(isMobilePlatform);
        }
        foreach (var item in desktopElements)
        {
            item.SetActive(!isMobilePlatform);
        }
    }

}
