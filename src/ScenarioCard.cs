using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A card of a scenario; without turns it goes to the event deck, with turns it is due on one of them.
/// </summary>
public class ScenarioCard
{
    public int cardID;

    [XmlArray]
    public List<int> turns;

    public ScenarioCard()
    {
    }

    /// <summary>
    /// The turns are copied, so striking a round from the copy leaves the scenario data intact.
    /// </summary>
    public ScenarioCard(ScenarioCard other)
    {
        cardID = other.cardID;
        turns = new List<int>(other.turns);
    }
}
