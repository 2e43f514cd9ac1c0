using UnityEngine;
using System.Collections;
using System;


/// <summary>
/// Polls device orientation every CheckDelay seconds and raises OnOrientationChange, but only while
/// the setting is Auto.
/// </summary>
public class DeviceChange : MonoBehaviour
{

    public static event Action<DeviceOrientation> OnOrientationChange;
    public static float CheckDelay = 0.5f;//How often to check for changes in secounds

    void Start()
    {
        isAlive = true;
        StartCoroutine(CheckForChange());
    }

    private static DeviceOrientation orientation;
    /// <summary>
    /// isAlive is static: destroying an instance clears it, and a new instance sets it again on Start.
    /// </summary>
    private static bool isAlive = true;
    IEnumerator CheckForChange()
    {
        orientation = Input.deviceOrientation;
        while (isAlive)
        {
            if (AppController.instance.settings.current.orientation == AppSettings.ScreenOrientation.Auto
                && orientation != Input.deviceOrientation)
            {
                orientation = Input.deviceOrientation;
                if (OnOrientationChange != null)
                    OnOrientationChange(orientation);
            }
            yield return new WaitForSeconds(CheckDelay);
        }
    }

    void OnDestroy()
    {
        isAlive = false;
    }
}
