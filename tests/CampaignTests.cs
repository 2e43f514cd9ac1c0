/*
 * Drives the campaign flow through the UI's text dump. Each line names a control, as in "Button X"
 * or "Text Name: value", and a disabled one ends with ")". Camp.Until keeps clicking the first
 * enabled accept, hint or reward button, or NextRound, until a wanted line appears. Win opens the
 * quest list and ticks one objective before doing the same, and Start jumps straight into a
 * campaign scenario at a set date. The tests chain these helpers with direct clicks, then read
 * dates and counters from CampaignController, ScenarioPlayer and CampaignStats.
 */
using System.Linq;
using Xunit;

static class Camp
{
    public static string[] Lines() => App.Show().Split('\n');
    public static bool Sees(string l) => Lines().Contains(l);
    // clicks through popups, hints, the reward and rounds until a line starting with stop shows
    public static void Until(string stop)
    {
        // Capped at 300 clicks, so a screen that never reaches stop ends in Assert.Fail instead of
        // looping forever.
        for (int i = 0; i < 300; i++)
        {
            var s = Lines();
            // A line ending with ")" is a disabled control, so a greyed-out stop line does not
            // count as reached.
            if (s.Any(l => l.StartsWith(stop) && !l.EndsWith(")"))) return;
            // l[7..] cuts the 7-character "Button " prefix; when no listed button is on screen,
            // the round is ended with NextRound.
            string b = s.Where(l => l.StartsWith("Button ") && !l.EndsWith(")")).Select(l => l[7..])
                .FirstOrDefault(n => n.EndsWith("Accept") || n is "HintNext" or "HintDone" or "RewardClose") ?? "NextRound";
            // Each click must answer with an empty string; on failure the whole screen dump
            // becomes the assertion message.
            Assert.True(App.Run("click " + b) == "", string.Join("\n", s));
        }
        Assert.Fail(stop);
    }
    public static void Win(string objective, string stop = "Text SummaryTitle")
    {
        Until("Text MissionTitle");
        // Both clicks must return "", so their joined replies are compared with "" in one
        // assertion.
        Assert.Equal("", App.Run("click ToggleQuests") + App.Run("click Objective" + objective));
        Until(stop);
    }
    public static void Start(int scenarioNumber)
    {
        // The date is set before ContinueCampaign, so the scenario starts from it.
        CampaignController.instance.date = new MartianDate(1, 2, 3);
        CampaignController.instance.ContinueCampaign(1, ScenarioPlayer.DifficultyLevel.Easy, scenarioNumber);
    }
}

public class CampaignTests : SceneTest
{
    static CampaignStats St => CampaignStats.instance;
    static string Date => ScenarioPlayer.instance.date.ToString();

    [Fact]
    public void CampaignStartsOnItsDateAndGoesOnAfterAWin()
    {
        Run("click Player_Medic", "click Player_Engineer", "click Campaign_1", "click Easy");
        Assert.True(Find<BoardSetup>("C01").gameObject.activeInHierarchy);
        Run("click StepReady");
        Camp.Until("Text RoundIntroMessage");
        // The first scenario starts on Sol 2; after its three rounds the date reads Sol 5, and the
        // summary reports 3 rounds.
        Assert.Equal("Sol 2, Month 1, Year 1", Date);
        Camp.Win("6_1");
        Assert.Equal("Sol 5, Month 1, Year 1", Date);
        Assert.Contains("Text SummaryStats: Missions won: 1\\nMissions failed: 0\\nRounds played: 3", Camp.Lines());
        Run("click SummaryContinue");
        Assert.True(Camp.Sees("Text MainMenuTitle: Main menu"));
        Assert.Equal(0, St.missionsFailed);
        Run("click ContinueCampaign");
        Assert.True(Find<BoardSetup>("C02").gameObject.activeInHierarchy);
        Run("click StepReady");
        Camp.Until("Text RoundIntroMessage");
        // The second scenario starts on the same sol, now with an hour shown.
        Assert.Equal("Sol 5, Month 1, Year 1, 01:00", Date);
        Camp.Win("2_1");
        Run("click SummaryContinue", "click ContinueCampaign", "click StepReady");
        Camp.Until("Text RoundIntroMessage");
        // Only the form of the third scenario's date is checked, not which sol it is.
        Assert.Matches(@"^Sol \d+, Month 1, Year 1$", Date);
    }

    [Fact]
    public void LastScenarioWinShowsTheCampaignWon()
    {
        var c = CampaignController.instance;
        Run("click Player_Biologist");
        Camp.Start(1);
        // Start(1) lands on a scenario that is the last one and not the first.
        Assert.False(c.IsPlayingFirstScenario());
        Assert.True(c.IsPlayingLastScenario());
        Assert.Equal("Outpost", c.GetLastPlayedScenario().title);
        Run("click StepReady");
        Camp.Win("1_1", "Text CampaignWonMessage: The campaign is won!");
        // A win on the last scenario shows the campaign-won message in place of the mission
        // summary.
        Assert.False(Camp.Sees("Text SummaryTitle: Mission summary"));
        Run("click CampaignWonAccept");
        Assert.True(Camp.Sees("Text MainMenuTitle: Main menu"));
        Assert.Null(c.currentCampaign);
        Assert.Equal((1, 0), (St.missionsWon, St.missionsFailed));
    }

    [Fact]
    public void DefeatRestartsOnlyTheFirstScenarioAndCountsOnce()
    {
        Run("click Player_Medic", "click Campaign_1", "click Easy", "click StepReady");
        // No objective is ticked, so clicking through the rounds ends in failure.
        Camp.Until("Text FailureTitle");
        Assert.True(Camp.Sees("Button FailureRestart") && !Camp.Sees("Button FailureAccept"));
        Assert.True(Camp.Sees("Text FailureMessage: The mission failed. Restart the first mission, or load a saved game."));
        Run("click FailureReject");
        Assert.Equal((0, 1), (St.missionsWon, St.missionsFailed));
        // In the scenario that Start(0) opens, failure offers no restart, and FailureAccept leads
        // to the load screen.
        Camp.Start(0);
        Run("click StepReady");
        Camp.Until("Text FailureTitle");
        Assert.False(Camp.Sees("Button FailureRestart"));
        Run("click FailureAccept");
        Assert.True(Camp.Sees("Text LoadTitle: Load game"));
        Assert.Equal(2, St.missionsFailed);
        Run("click LoadBack", "click Campaign_1", "click Hard");
        // Starting Campaign_1 again resets all three stats and sets the campaign date back to Sol
        // 1.
        Assert.Equal((0, 0, 0), (St.missionsWon, St.missionsFailed, St.roundsPlayed));
        Assert.Equal("Sol 1, Month 1, Year 1", CampaignController.instance.date.ToString());
        Run("click StepReady");
        Camp.Until("Button QuitMission");
        // Quitting a running mission counts as one failure.
        Run("click QuitMission", "click QuitConfirmAccept");
        Assert.Equal((0, 1), (St.missionsWon, St.missionsFailed));
    }
}
