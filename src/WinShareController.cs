/*
 * Writes the share text, the title stored by PrepareForWin and the difficulty name into the label;
 * PrepareForWin must run before Set.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinShareController : MonoBehaviour
{
    public Text label;

    private string scenarioTitle;

    public void PrepareForWin(Scenario scenario)
    {
        scenarioTitle = scenario.title;
    }

    public void Set(ScenarioPlayer.DifficultyLevel difficulty)
    {
        label.text = I18n.instance.GetValue("ShareText") + " " + scenarioTitle + " (" + ScenarioPlayer.DifficultyLevelName(difficulty) + ")";
    }
}
