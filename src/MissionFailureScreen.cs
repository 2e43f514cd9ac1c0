using System;
using UnityEngine.UI;

/// <summary>
/// Accept = Continue (only when a default action is given), Restart (only when a restart action is
/// given), reject = Exit. Without a title, the fail reason gives it.
/// </summary>
public class MissionFailureScreen : MessageScreen
{
    public enum FailReason
    {
        Fail,
        PlayerDead,
    }

    public Button restartButton;

    private Action restartAction;

    public void Show(string title, string reasonText, Action defaultAction, Action restartAction, Action exitAction, FailReason failReason)
    {
        this.restartAction = restartAction;
        if (string.IsNullOrEmpty(title))
            title = I18n.instance.GetValue(failReason == FailReason.PlayerDead ? "PlayerDeadFailure" : "MissionFailure");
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
