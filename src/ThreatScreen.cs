/*
 * Shows the threat's text, a blank line and the date, with next and back actions.
 */
using System;

public class ThreatScreen : MessageScreen
{
    public void Show(string title, ThreatNotification threat, MartianDate date, Action onNext, Action onBack)
    {
        Show(title, threat.threatText + "\n\n" + date.ToString(), onNext, onBack);
    }
}
