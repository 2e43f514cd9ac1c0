using System;

/// <summary>
/// Shown after a won campaign mission that is not the last: advances the campaign and shows the
/// campaign stats; accept goes on, Save opens the board save view.
/// </summary>
public class CampaignMissionSummary : MessageScreen
{
    public void Show(Action after)
    {
        CampaignController.instance.CampaignAdvance();
        CampaignStats stats = CampaignStats.instance;
        Show(string.Empty, I18n.instance.GetValue("MissionsWon") + " " + stats.missionsWon + "\n"
            + I18n.instance.GetValue("MissionsFailed") + " " + stats.missionsFailed + "\n"
            + I18n.instance.GetValue("RoundsPlayed") + " " + stats.roundsPlayed, after);
    }

    public void Save()
    {
        BoardSetupController.instance.ShowSave(CampaignController.instance.currentCampaign, CampaignController.instance.GetLastPlayedScenario(), null);
    }
}
