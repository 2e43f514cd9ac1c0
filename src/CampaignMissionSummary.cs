using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after a won campaign mission that is not the last: advances the campaign and shows the
/// campaign stats, with a button to save the campaign.
/// </summary>
public class CampaignMissionSummary : MonoBehaviour
{
    public Text statsText;
    public Button saveButton;

    private Action after;

    public void Show(Action after)
    {
        this.after = after;
        CampaignController.instance.CampaignAdvance();
        CampaignStats stats = CampaignStats.instance;
        statsText.text = I18n.instance.GetValue("MissionsWon") + " " + stats.missionsWon + "\n"
            + I18n.instance.GetValue("MissionsFailed") + " " + stats.missionsFailed + "\n"
            + I18n.instance.GetValue("RoundsPlayed") + " " + stats.roundsPlayed;
        gameObject.SetActive(true);
    }

    public void Continue()
    {
        Action action = after;
        after = null;
        gameObject.SetActive(false);
        if (action != null)
            action();
    }

    public void Save()
    {
        BoardSetupController.instance.ShowSave(CampaignController.instance.currentCampaign, CampaignController.instance.GetLastPlayedScenario(), null);
    }
}
