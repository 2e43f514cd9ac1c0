using UnityEngine;

/// <summary>
/// Badge on an action panel tab.
/// </summary>
public class NotificationIcon : MonoBehaviour
{
    public bool isOn;

    public void Show()
    {
        isOn = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        isOn = false;
        gameObject.SetActive(false);
    }
}
