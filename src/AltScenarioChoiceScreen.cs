using System;

/// <summary>
/// Asks whether to switch to the card's alternative scenario; accept confirms it, reject just
/// closes.
/// </summary>
public class AltScenarioChoiceScreen : MessageScreen
{
    public void ShowScenarioChoice(string title, Card eventCard, string scenarioName, Action<int> onConfirm)
    {
        int altScenarioID = eventCard.altScenarioID;
        Scenario alt = FileStructureInterface.instance.scenarios.Find(x => x.id == altScenarioID);
        string message = I18n.instance.GetValue("AltScenarioQuestion") + " " + (alt != null ? alt.title : string.Empty);
        Show(title, message, delegate ()
        {
            if (onConfirm != null)
                onConfirm(altScenarioID);
        }, null);
    }
}
