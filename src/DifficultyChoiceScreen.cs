/*
 * Remembers a scenario or a campaign, whichever Setup received last, and when a level is chosen
 * either starts a new campaign or shows the board setup for a single mission.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Difficulty choice for a single mission or a new campaign; the buttons pass the level.
/// </summary>
public class DifficultyChoiceScreen : MonoBehaviour
{
    public static DifficultyChoiceScreen instance;

    public Text titleText;

    private Scenario scenario;
    private Campaign campaign;

    void Awake()
    {
        instance = this;
    }

    public void Setup(Scenario s)
    {
        scenario = s;
        // Each Setup clears the other target, so ChooseDifficulty acts on the last one set.
        campaign = null;
        titleText.text = s.title;
    }

    public void Setup(Campaign c)
    {
        campaign = c;
        scenario = null;
        titleText.text = c.title;
    }

    public void ChooseDifficulty(int level)
    {
        // The button's int is cast without a check, so it must match a DifficultyLevel value.
        ScenarioPlayer.DifficultyLevel difficulty = (ScenarioPlayer.DifficultyLevel)level;
        if (campaign != null)
        {
            CampaignController.instance.NewCampaign(campaign, difficulty);
        }
        else if (scenario != null)
        {
            // Copied into a local so the setup callback starts this scenario even if Setup runs
            // again before it fires.
            Scenario s = scenario;
            BoardSetupController.instance.ShowSetup(null, s, difficulty, delegate ()
            {
                ScenarioPlayer.instance.ScenarioSingleStart(s, difficulty);
            });
        }
    }
}
