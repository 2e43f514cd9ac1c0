using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// XML-loaded event card; 0 in followupID, followupQuestID or altScenarioID means none.
/// </summary>
public class Card : HasID
{
    public string title;
    public string text;
    public string textEasy;
    public string textHard;
    public string fluff;
    public string threatText;
    public int threatRounds;
    public int followupID;
    public int followupQuestID;
    public int altScenarioID;
    public FacilityType facilitiesType;

    [XmlArray]
    public List<string> tags;

    public AppAction entryAction = new AppAction();

    /// <summary>
    /// The easy or hard text when the card has one for that level, else the normal text.
    /// </summary>
    public string GetText(ScenarioPlayer.DifficultyLevel difficulty)
    {
        if (difficulty == ScenarioPlayer.DifficultyLevel.Easy && !string.IsNullOrEmpty(textEasy))
            return textEasy;
        if (difficulty == ScenarioPlayer.DifficultyLevel.Hard && !string.IsNullOrEmpty(textHard))
            return textHard;
        return text;
    }

    public enum FacilityType
    {
        Habitat,
        Greenhouse,
        Laboratory,
        PowerPlant,
        Workshop
    }
}
