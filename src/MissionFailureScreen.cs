using System;
using UnityEngine.UI;

/// <summary>
/// Accept = Continue (only when a default action is given), Restart (only when a restart action is
/// given), reject = Exit.
/// </summary>
public class MissionFailureScreen : MessageScreen
{
    public enum FailReason
    {
        Fail,
        PlayerDead,
    }

    public Button restartButton;
    public FailReason reason;

    private Action restartAction;

    public void Show(string title, string reasonText, Action defaultAction, Action restartAction, Action exitAction, FailReason failReason)
    {
        reason = failReason;
        this.restartAction = restartAction;
        if (string.IsNullOrEmpty(title))
            title = I18n.instance.GetValue("MissionFailure");
        Show(title, reasonText, defaultAction, exitAction);
        if (acceptButton != null)
            acceptButton.gameObject.SetActive(defaultAction != null);
        if (restartButton != null)
            restartButton.gameObject.SetActive(restartAction != null);
    }

    public void Restart()
    {
        Action action = restartAction;
        gameObject.SetActive(false);
        if (action != null)
            action();
    }
}
