/*
 * Plays mission M01 through text commands and checks the mission and quest log panels, their tab
 * badges, the order in which objectives unlock and count as done, and how adventures are drawn.
 * Each test starts with StartM01, then ToAction so the round is in its action phase. The autosave
 * tests import StartM01, ToAction and NextRound statically, so changing the setup clicks or prompt
 * button names changes both classes.
 */
using System.Text.RegularExpressions;
using Xunit;

public class ActionPhaseTests : SceneTest
{
    /// <summary>
    /// Picks four professions, then mission M01 on Easy, and closes setup and hints; callers slice
    /// it as StartM01[4..] to leave out the four player clicks.
    /// </summary>
    internal static readonly string[] StartM01 = { "click Player_Medic", "click Player_Engineer", "click Player_Geologist",
        "click Player_Biologist", "click Mission_M01", "click Easy", "click StepReady", "click HintNext", "click HintDone" };

    // accepts the round's prompts until the action phase
    internal static void ToAction()
    {
        // The regex takes the first button whose name ends in Accept, so any open prompt is
        // accepted, a consequence prompt included; the loop ends when none is left, the cap of 20
        // ends it even if prompts keep coming, and each click must return an empty string.
        Match m;
        for (int i = 0; i < 20 && (m = Regex.Match(Show(), @"Button (\w+Accept)\b")).Success; i++)
            Assert.Equal("", App.Run("click " + m.Groups[1].Value));
    }

    internal static void NextRound()
    {
        // Ends the round and passes its phase and clean-up prompts in this order; ToAction then
        // clears what the new round opens with.
        foreach (string c in new[] { "click NextRound", "click PhaseAccept", "click CleanUpAccept" })
            Assert.Equal("", App.Run(c));
        ToAction();
    }

    [Fact]
    public void LogQuestsAndAdventuresThroughScene()
    {
        Run(StartM01);
        ToAction();
        string s = Show();
        Assert.Contains("PanelCaption: MISSION LOG\n", s);
        Assert.Contains("LogRecord1: Touchdown (2 rounds left)", s);
        Run("click ToggleQuests");
        // Objective1_2 stays disabled, and a click on it is refused, until Objective1_1 is on.
        Assert.Contains("Toggle Objective1_2: off (disabled)", Show());
        Assert.StartsWith("disabled", App.Run("click Objective1_2"));
        Run("click Objective1_1", "click Objective1_2", "click Adventure_Building");
        s = Show();
        Assert.Contains("PanelCaption: QUEST LOG\nText Quest1", s);
        Assert.Contains("Toggle Objective1_2: on\n", s);
        // The dump keeps the rich-text tags and shows the message's line break as a literal
        // backslash-n.
        Assert.Contains("AdventurePromptMessage: <i>A dome kit in the cargo.</i>\\nGain 1 shelter.", s);
        Run("click AdventurePromptAccept", "click Adventure_Building");
        // Building has one matching adventure here, so the second draw reports that none are left.
        Assert.Contains("AdventurePromptMessage: No adventures left.", Show());
        Run("click AdventurePromptAccept");
        // The Touchdown record counts down one round per NextRound and leaves the log when it runs
        // out.
        NextRound();
        Assert.Contains("LogRecord1: Touchdown (1 rounds left)", Show());
        NextRound();
        Assert.DoesNotContain("Touchdown", Show());
    }

    [Fact]
    public void BadgesShowOnTheClosedTabOnly()
    {
        Run(StartM01);
        ToAction();
        Assert.DoesNotContain("Notify", Show());
        QuestsController.instance.AddQuest(3, true);
        // A quest added while the log tab is open badges the closed Quests tab; opening that tab
        // clears the badge.
        Assert.Contains("Text NotifyQuests: !", Show());
        Run("click ToggleQuests");
        Assert.DoesNotContain("Notify", Show());
        LogController.instance.AddRecord(3, 1, Player.Profession.Medic, ScenarioPlayer.instance.date);
        QuestsController.instance.AddQuest(7, true);
        string s = Show();
        // With the Quests tab open, new log and quest entries badge only the Log tab.
        Assert.Contains("Text NotifyLog: !", s);
        Assert.DoesNotContain("NotifyQuests", s);
        I18n.instance.ChangeLanguage("pl");
        Run("click ToggleLog");
        s = Show();
        Assert.DoesNotContain("Notify", s);
        Assert.Contains("PanelCaption: " + I18n.instance.GetValue("MissionLog").ToUpperInvariant() + "\n", s);
        Assert.DoesNotContain("EmptyMissionLog", s);
        LogController.instance.PrepareForScenario();
        Run("wait 0.1");
        Assert.Contains("Text EmptyMissionLog: ", Show());
    }

    [Fact]
    public void MandatoryObjectivesDecideAndUnlockInOrder()
    {
        Run(StartM01);
        ToAction();
        QuestsController q = QuestsController.instance;
        q.AddQuest(2, false);
        Run("click ToggleQuests", "click Objective1_3");
        Assert.Contains("Objective1_2: off (disabled)", Show());
        Run("click Objective1_1");
        Assert.Contains("Objective2_2: off (disabled)", Show());
        Run("click Objective2_1");
        Assert.DoesNotContain("(disabled)", Show());
        // Quest 1's first and third objectives plus quest 2's first are not enough; the check
        // passes once Objective1_2 is on, with Objective2_2 still off.
        Assert.False(q.AreMandatoryQuestsDone());
        Run("click Objective1_2");
        Assert.True(q.AreMandatoryQuestsDone());
        Run("click Objective1_1");
        Assert.False(q.AreMandatoryQuestsDone());
        // After unticking Objective1_1 fails the check again, converting the quests to optional
        // makes it pass with that objective still off.
        q.ConvertQuestsToOptional();
        Assert.True(q.AreMandatoryQuestsDone());
    }

    [Fact]
    public void AdventuresFitTypeAndTagsOnceEach()
    {
        Run(StartM01);
        ToAction();
        string drawn = "";
        foreach (string type in new[] { "Exploration", "Gathering", "Building", "Research" })
            for (int i = 0; i < 3; i++)
            {
                Run("click Adventure_" + type);
                string t = Regex.Match(Show(), @"AdventurePromptTitle: (.*)\n").Groups[1].Value;
                drawn += t + ",";
                Assert.Equal(t is "Old Crater" or "Ice Vein", Play.Has("AdventurePromptReject"));
                Run(t == "Ice Vein" ? "click AdventurePromptReject" : "click AdventurePromptAccept");
            }
        // Each adventure is drawn at most once, Ice Vein included after its rejection; when a type
        // has no match left, the recorded title is the type name itself.
        Assert.Matches("^(Old Crater,Dune Field|Dune Field,Old Crater),Exploration,Ice Vein,Gathering,Gathering,Spare Dome,Building,Building,Rock Study,Research,Research,$", drawn);
        Assert.Contains("Text NotifyQuests: !", Show());
        Assert.Equal("Lab Samples", Find<UnityEngine.UI.Text>("Quest7").text);
        // The clicks are spelled out instead of calling NextRound, because ToAction would also
        // click ConsequenceAccept and close the prompt being checked.
        Run("click NextRound", "click PhaseAccept", "click CleanUpAccept", "click RoundIntroAccept", "click PhaseAccept");
        Assert.Contains("ConsequenceMessage: Crater Find\\nGain 2 parts.", Show());
        Run("click ConsequenceAccept");
        Assert.DoesNotContain("Consequence", Show());
    }
}
