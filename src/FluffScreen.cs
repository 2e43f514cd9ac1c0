/*
 * Shows the card's fluff, then after a blank line the date and the first player's localized
 * profession.
 */
using System;

public class FluffScreen : MessageScreen
{
    public void Show(string title, Card card, Player.Profession firstPlayerProfession, MartianDate date, Action onNext, Action onBack)
    {
        string text = card.fluff + "\n\n" + date.ToString() + "\n" + I18n.instance.GetValue("Profession" + firstPlayerProfession);
        Show(title, text, onNext, onBack);
    }
}
