using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mission log entry: card title and rounds left.
/// </summary>
public class LogRecord : MonoBehaviour
{
    public Card card;
    public int roundsLeft;
    public Text label;

    public void Set(Card card, int roundsLeft)
    {
        this.card = card;
        this.roundsLeft = roundsLeft;
        label.text = card.title + " (" + roundsLeft + " " + I18n.instance.GetValue("RoundsLeft") + ")";
    }

    // called by the "AltScenario" button
    public void AltScenario()
    {
        ScenarioPlayer.instance.AltScenarioPrompt(card);
    }
}
