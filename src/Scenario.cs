using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// XML-loaded mission; element names are the field names. A missing action element means None.
/// </summary>
public class Scenario : HasID
{
    public string title;
    public string code;
    public string intro;
    public string outro;
    public string outroDecision;
    public string outroDecisionResultPositive;
    public string outroDecisionResultNegative;
    public string faq;
    public AppAction introAction = new AppAction();
    public AppAction outroAction = new AppAction();
    public int numberOfRounds;
    /// <summary>
    /// For 1-3 players: 0 starts at round 0, 100 adds a round, a value above numberOfRounds replaces it.
    /// </summary>
    public int roundNumberFor13Players;
    /// <summary>
    /// 100 means no extra systems check.
    /// </summary>
    public int winThreshold;
    public RoundUnitType roundUnitType;
    public WinningType winningType;
    public bool deathPossiblity;
    public bool hardcoreEvent;

    [XmlArray]
    public List<ScenarioCard> cards;
    [XmlArray]
    public List<string> cardTags;
    [XmlArray]
    public List<string> adventureTags;
    [XmlArray]
    public List<int> quests;

    public enum RoundUnitType
    {
        SOL,
        Hour
    }

    public enum WinningType
    {
        Objective,
        Risk
    }
}
