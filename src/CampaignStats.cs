/*
 * Counts won and failed campaign missions and rounds played, only while isMissionInProgress is
 * set. ScenarioStart sets the flag for campaign missions, and a win, break or failure clears it,
 * so each mission adds to at most one of the two counts. ScenarioRestore takes the flag again from
 * ScenarioPlayer, and Save and Restore copy all four fields.
 */
using UnityEngine;
using GameSave;

/// <summary>
/// Statistics of campaign missions only.
/// </summary>
public class CampaignStats : MonoBehaviour
{
    public static CampaignStats instance;

    public int missionsWon, missionsFailed, roundsPlayed;
    public bool isMissionInProgress;

    private void Awake()
    {
        instance = this;
    }

    public void ScenarioStart(bool isCampaign, ScenarioPlayer.DifficultyLevel difficulty)
    {
        isMissionInProgress = isCampaign;
    }

    public void RoundStart()
    {
        if (isMissionInProgress)
            roundsPlayed++;
    }

    public void ScenarioWin(bool isRound0)
    {
        if (!isMissionInProgress)
            return;
        missionsWon++;
        // round 0 was counted by RoundStart but is not a played round
        if (isRound0)
            roundsPlayed--;
        // With the flag cleared, a later win, break or failure call for the same mission counts
        // nothing.
        isMissionInProgress = false;
    }

    public void ScenarioBreakOrFail()
    {
        if (!isMissionInProgress)
            return;
        missionsFailed++;
        isMissionInProgress = false;
    }

    public void ScenarioRestore()
    {
        // A loaded mission counts again only if ScenarioPlayer says it is a campaign mission.
        isMissionInProgress = ScenarioPlayer.instance.isCampaign;
    }

    public CampaignStatsData Save()
    {
        return new CampaignStatsData
        {
            missionsWon = missionsWon,
            missionsFailed = missionsFailed,
            roundsPlayed = roundsPlayed,
            isMissionInProgress = isMissionInProgress
        };
    }

    public void Restore(CampaignStatsData data)
    {
        if (data == null)
            return;
        missionsWon = data.missionsWon;
        missionsFailed = data.missionsFailed;
        roundsPlayed = data.roundsPlayed;
        isMissionInProgress = data.isMissionInProgress;
    }
}
