using UnityEngine;

public static class ScreensManager
{
    /// <summary>
    /// Shows the given screen and hides every other one.
    /// </summary>
    public static void ShowScreen(UIScreen screen)
    {
        if (screen == null)
            return;
        foreach (UIScreen s in Object.FindObjectsOfType<UIScreen>(true))
        {
            if (s != screen)
                s.gameObject.SetActive(false);
        }
        screen.gameObject.SetActive(true);
        if (screen.onShow != null)
            screen.onShow.Invoke();
    }
}
