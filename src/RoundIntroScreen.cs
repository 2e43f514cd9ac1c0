/*
 * Shows a round's title and text with a next action and no back action.
 */
using System;

public class RoundIntroScreen : MessageScreen
{
    public void Show(string title, string roundText, string code, Action onNext)
    {
        Show(title, roundText, onNext, null);
    }
}
