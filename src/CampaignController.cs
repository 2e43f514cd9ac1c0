/*
 * Holds the campaign in play, its difficulty, date and progress index, and starts each scenario
 * through the board setup before handing it to ScenarioPlayer. NewCampaign resets progress, stats
 * and date. CampaignAdvance moves to the next scenario and takes over the scenario's date.
 * WinCampaign shows the outro and clears the campaign once accepted. Save and Restore carry the
 * full progress, while SaveState and RestoreState carry only the campaign id.
 */
using UnityEngine;
using GameSave;
using static ScenarioPlayer;

/// <summary>
/// The campaign being played. scenarioNumber is the index of the last finished scenario
/// (-1 before the first), so the scenario in play is scenarioIDs[scenarioNumber + 1].
/// </summary>
public class CampaignController : MonoBehaviour
{
    public static CampaignController instance;

    public Campaign currentCampaign;
    public DifficultyLevel difficulty;
    public MartianDate date;
    public int scenarioNumber = -1;
    public MessageScreen campaignWonMessage;

    private void Awake()
    {
        instance = this;
    }

    public void NewCampaign(Campaign c, DifficultyLevel d)
    {
        currentCampaign = c;
        difficulty = d;
        scenarioNumber = -1;
        // A new campaign starts its statistics from zero.
        CampaignStats.instance.Restore(new CampaignStatsData());
        var cfg = Configuration.instance.singlesSenariosDateConfig;
        // A new campaign starts on the configured year, month and day.
        date = new MartianDate(cfg.year, cfg.month, cfg.day);
        ScenarioStart();
    }

    public void ContinueCampaign(int campaignId, DifficultyLevel d, int scenarioNumber)
    {
        currentCampaign = FindCampaign(campaignId);
        difficulty = d;
        this.scenarioNumber = scenarioNumber;
        ScenarioStart();
    }

    public void ScenarioStart()
    {
        // Without a campaign nothing starts, e.g. after Restore with an id that matched no
        // campaign.
        if (currentCampaign == null)
            return;
        // e.g. scenarioNumber -1 plays scenarioIDs[0] and 1 plays scenarioIDs[2], so
        // scenarioNumber must stay below Count - 1.
        Scenario s = FindScenario(currentCampaign.scenarioIDs[scenarioNumber + 1]);
        // The scenario itself starts only when the setup screen calls this callback.
        BoardSetupController.instance.ShowSetup(currentCampaign, s, difficulty, delegate ()
        {
            ScenarioPlayer.instance.ScenarioCampaignStart(s, difficulty, date);
        });
    }

    public void CampaignAdvance()
    {
        scenarioNumber++;
        // The scenario date is copied, so the campaign keeps the date reached at the end of the
        // finished mission.
        date = new MartianDate(ScenarioPlayer.instance.date);
    }

    public Scenario GetLastPlayedScenario()
    {
        if (currentCampaign == null || scenarioNumber < 0)
            return null;
        // scenarioNumber already indexes the finished scenario; -1 or no campaign gives null.
        return FindScenario(currentCampaign.scenarioIDs[scenarioNumber]);
    }

    public bool IsPlayingFirstScenario()
    {
        // True only while scenarioNumber is -1.
        return scenarioNumber + 1 == 0;
    }

    public bool IsPlayingLastScenario()
    {
        // e.g. with 3 scenarios this is true when scenarioNumber is 1, since the scenario in play
        // is then the third.
        return currentCampaign != null && scenarioNumber + 1 == currentCampaign.scenarioIDs.Count - 1;
    }

    public StartedCampaign GetStartedCampaign()
    {
        return new StartedCampaign { campaign = currentCampaign, difficulty = difficulty, scenarioNumber = scenarioNumber };
    }

    public CampaignData Save()
    {
        // -1 marks no campaign; the date is copied so later changes to the live date object do not
        // reach the save.
        return new CampaignData
        {
            campaignId = currentCampaign != null ? currentCampaign.id : -1,
            currentCampaignDate = date != null ? new MartianDate(date) : null,
            scenarioNumber = scenarioNumber,
            difficulty = difficulty
        };
    }

    public void Restore(CampaignData data)
    {
        if (data == null)
            return;
        currentCampaign = FindCampaign(data.campaignId);
        // The saved date object is used as it is, without a copy.
        date = data.currentCampaignDate;
        scenarioNumber = data.scenarioNumber;
        difficulty = data.difficulty;
    }

    public CampaignStateData SaveState()
    {
        return new CampaignStateData { campaignId = currentCampaign != null ? currentCampaign.id : -1 };
    }

    public void RestoreState(CampaignStateData data)
    {
        if (data == null)
            return;
        // Only the campaign is set here; difficulty, date and scenarioNumber keep their current
        // values.
        currentCampaign = FindCampaign(data.campaignId);
    }

    public void ScenarioRestore(Scenario s)
    {
        ScenarioPlayer.instance.ScenarioRestore(s);
    }

    public void WinCampaign()
    {
        string text = I18n.instance.GetValue("CampaignWon");
        // The outro is appended on its own line only when it is not empty.
        if (!string.IsNullOrEmpty(currentCampaign.outro))
            text += "\n" + currentCampaign.outro;
        // Campaign and progress are cleared only on accept, after the popups are hidden and the
        // fallback screen is shown.
        campaignWonMessage.Show(currentCampaign.title, text, delegate ()
        {
            ScenarioPlayer.instance.popupsMangager.Hide();
            ScreensManager.ShowScreen(ScenarioPlayer.instance.defaultFallbackScreen);
            currentCampaign = null;
            scenarioNumber = -1;
        });
    }

    private Campaign FindCampaign(int id)
    {
        return FileStructureInterface.instance.campaigns.Find(x => x.id == id);
    }

    private Scenario FindScenario(int id)
    {
        return FileStructureInterface.instance.scenarios.Find(x => x.id == id);
    }

    public class StartedCampaign
    {
        public Campaign campaign;
        public DifficultyLevel difficulty;
        public int scenarioNumber;
    }
}
