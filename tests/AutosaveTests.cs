/*
 * Checks that the autosave brings a mission back after Restart, that its restore point decides
 * where Continue resumes, that winning, losing or a death removes it, and that the file index
 * keeps each name once. State snapshots the game by filling a manager for file "S", serializing
 * its data to XML and appending the scenario date, so two snapshots are equal only when data and
 * date both match. The mission steps come from ActionPhaseTests.
 */
using System.IO;
using System.Xml.Serialization;
using GameSave;
using UnityEngine;
using Xunit;
using static ActionPhaseTests;

public class AutosaveTests : SceneTest
{
    static string State()
    {
        var m = new AutoFileManager();
        m.SetFile("S");
        m.SaveGameState();
        var w = new StringWriter();
        new XmlSerializer(typeof(AutoFile)).Serialize(w, m.fileData);
        return w + ScenarioPlayer.instance.date.ToString();
    }

    [Fact]
    public void ContinueResumesTheMissionAfterRestart()
    {
        Assert.DoesNotContain("Continue\n", Show());
        Run(StartM01);
        ToAction();
        NextRound();
        Run("click ToggleQuests", "click Objective1_1", "click ToggleLog", "click Adventure_Exploration", "click AdventurePromptAccept");
        string screen = Show(), state = State();
        Restart();
        Run("click Continue");
        Assert.Equal(screen, Show());
        Assert.Equal(state, State());
        Run("click ToggleQuests");
        Assert.Contains("Toggle Objective1_1: on\n", Show());
        // Quitting through the menu keeps the autosave, so Continue is still offered.
        Run("click QuitMission", "click QuitConfirmAccept");
        Assert.Contains("Button Continue\n", Show());
        Restart();
        Run("click Continue");
        // The objective ticked after the first resume survives the quit; the rest of the screen
        // matches the first snapshot.
        Assert.Equal(screen.Replace("Toggle Objective1_1: off", "Toggle Objective1_1: on"), Show());
    }

    [Fact]
    public void RestorePointsDecideWhereResumeGoes()
    {
        Run(StartM01);
        // A save taken during setup, before any round is reached, makes Continue land on the main
        // menu and leaves no saved game.
        ScenarioPlayer.instance.SaveCurrentGame();
        Restart();
        Run("click Continue");
        Assert.Contains("MainMenuTitle", Show());
        Assert.False(ScenarioPlayer.instance.IsCurrentGameSaved());

        Run(StartM01[4..]);
        ToAction();
        Run("click NextRound", "click PhaseAccept", "click CleanUpAccept");
        string screen = Show(), state = State();
        Restart();
        Run("click Continue");
        string s = Show();
        // Only the dump from the round intro title to its end has to match after resuming.
        Assert.EndsWith(screen.Substring(screen.IndexOf("Text RoundIntroTitle")), s);
        Assert.Contains("RoundIntroMessage: Sol 2/4", s);
        Assert.Equal(state, State());
        ToAction();
        Assert.Contains("LogRecord1: Touchdown (1 rounds left)", Show());
        // Reaching the action phase moves the restore point from 1 to 2 and changes nothing else
        // in the snapshot.
        Assert.Equal(state.Replace("<restorePoint>1<", "<restorePoint>2<"), State());
    }

    [Fact]
    public void WinningOrLosingRemovesTheAutosave()
    {
        Run(StartM01);
        for (int won = 0; won < 2; won++)
        {
            ToAction();
            Run("click ToggleQuests", "click Objective1_1");
            // The first pass ticks only Objective1_1 and fails after four rounds; the second pass
            // also ticks Objective1_2 and wins.
            if (won == 1)
                Run("click Objective1_2");
            for (int i = 0; i < 3; i++)
                NextRound();
            // The fourth round is ended without ToAction because the outcome screen follows.
            Run("click NextRound", "click PhaseAccept", "click CleanUpAccept");
            if (won == 0)
            {
                Assert.False(ScenarioPlayer.instance.IsCurrentGameSaved());
                Run("click FailureRestart", "click Easy", "click StepReady", "click HintNext", "click HintDone");
            }
        }
        Run("click IntroOutroAccept");
        Assert.False(ScenarioPlayer.instance.IsCurrentGameSaved());
        Run("click SuccessAccept");
        Assert.DoesNotContain("Continue\n", Show());

        Run(StartM01[4..]);
        ToAction();
        Run("click Death", "click Dead_Medic", "click FailureRestart", "click DifficultyBack");
        Assert.DoesNotContain("Continue\n", Show());
    }

    [Fact]
    public void FileIndexKeepsEachNameOnce()
    {
        // A manager with no file set refuses to write.
        Assert.False(new GameFileManager<AutoFile>().Write());
        var a = new AutoFileManager();
        a.SetFile("A");
        var b = new AutoFileManager();
        b.SetFile("B").campaignStats = new CampaignStatsData { missionsWon = 3 };
        Assert.False(a.Exists());
        Assert.False(a.Read());
        Assert.True(a.Write() && a.Write() && b.Write());
        // Writing A twice still lists it once in the index, in the order the names were first
        // written.
        Assert.Equal("A\nB\n", PlayerPrefs.GetString("Saved Stats"));
        b.SetFile("*");
        Assert.True(b.Exists());
        b.SetFile("B");
        Assert.True(b.Read());
        Assert.Equal(3, b.fileData.campaignStats.missionsWon);
        // A second Delete reports false; deleting removes both the index entry and the key named
        // after the file.
        Assert.True(a.Delete());
        Assert.False(a.Delete());
        Assert.False(a.Exists() || PlayerPrefs.HasKey("A"));
        Assert.True(b.Exists());
        b.RemoveGameState();
        Assert.False(b.Exists() || PlayerPrefs.HasKey("B"));
    }

    [Fact]
    public void NullSectionsLeaveTheGameAsItIs()
    {
        Run(StartM01);
        ToAction();
        Run("click ToggleQuests", "click Objective1_1");
        string state = State();
        var m = new AutoFileManager();
        m.SetFile("E");
        // This manager was never read, so its sections are unset; restoring from it, or from empty
        // application sections, must leave the snapshot unchanged.
        m.RestoreGameState();
        Assert.Equal(state, State());
        m.fileData.application = new ApplicationData();
        m.fileData.applicationState = new ApplicationStateData();
        m.RestoreGameState();
        Assert.Equal(state, State());
    }
}
