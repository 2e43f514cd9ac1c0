/*
 * Marks a full screen; ScreensManager.ShowScreen activates one, hides every other and invokes its
 * onShow.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIScreen : MonoBehaviour
{
    public UnityEvent onShow = new UnityEvent();
}
