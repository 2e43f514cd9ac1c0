using System;

/// <summary>
/// A round phase reminder: the phase name on the first line, then the phase text.
/// </summary>
public class PhaseReminderScreen : MessageScreen
{
    public void ShowDefaultMessage(string title, ScenarioPlayer.RoundPhase phase, Action onNext, Action onBack)
    {
        ShowCustomMessage(title, phase, I18n.instance.GetValue("Phase" + phase + "Text"), onNext, onBack);
    }

    public void ShowCustomMessage(string title, ScenarioPlayer.RoundPhase phase, string text, Action onNext, Action onBack, bool instantScrollTop = false)
    {
        Show(title, I18n.instance.GetValue("Phase" + phase) + "\n" + text, onNext, onBack);
        if (instantScrollTop)
            ScrollPositionReset();
    }
}
