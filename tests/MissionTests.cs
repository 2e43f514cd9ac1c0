/*
 * Plays single missions end to end through text commands such as "click Name", "wait 1", "pinch"
 * and "drag", checking the screen dump as it goes. Play holds the shared helpers. Begin starts a
 * scenario at Medium difficulty. Pass accepts popups one after another until no accept button is
 * left or an end-of-mission popup shows, and returns the names it went through. Next ends the
 * round and then passes. The test classes build round flows from these helpers, comparing the
 * returned sequences and screen lines with what each mission, player count and choice should give.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

static class Play
{
    /// <summary>
    /// Every command must answer with an empty string; any other reply fails the test at that
    /// command.
    /// </summary>
    public static void Run(params string[] cs) { foreach (string c in cs) Assert.Equal("", App.Run(c)); }
    /// <summary>
    /// Matches a whole line, so a disabled button, which carries a suffix, does not count.
    /// </summary>
    public static bool Has(string button) => App.Show().Split('\n').Contains("Button " + button);
    public static void Sees(params string[] lines) { string[] s = App.Show().Split('\n'); foreach (string l in lines) Assert.Contains(l, s); }
    /// <summary>
    /// Returns null when no scenario has that code.
    /// </summary>
    public static Scenario Sc(string code) => FileStructureInterface.instance.scenarios.Find(s => s.code == code);
    /// <summary>
    /// The start call is followed by a "wait 0" command, which must also answer with an empty
    /// string.
    /// </summary>
    public static void Begin(Scenario s) { ScenarioPlayer.instance.ScenarioSingleStart(s, ScenarioPlayer.DifficultyLevel.Medium); Run("wait 0"); }
    /// <summary>
    /// Popups that end or decide a mission; Pass stops in front of them and leaves the choice to
    /// the test.
    /// </summary>
    static readonly string[] stops = { "SystemCheck", "OutroDecision", "Success", "TimeSuccess" };
    // accepts popups up to the action phase or an end popup; returns their names in order
    public static string Pass()
    {
        var seen = new List<string>();
        string b;
        // l[7..^6] cuts "Button " from the front and "Accept" from the end, leaving the popup
        // name; for example, "Button FluffAccept" gives "Fluff". Only lines ending in "Accept"
        // qualify, so disabled accept buttons are skipped.
        while ((b = App.Show().Split('\n').Where(l => l.StartsWith("Button ") && l.EndsWith("Accept")).Select(l => l[7..^6]).FirstOrDefault()) != null && !stops.Contains(b))
        {
            seen.Add(b);
            Run("click " + b + "Accept");
        }
        // An empty string means no accept button was on screen.
        return string.Join(",", seen);
    }
    /// <summary>
    /// Ends the round, then passes through the next round's popups.
    /// </summary>
    public static string Next() { Run("click NextRound"); return Pass(); }
}

public class MissionTests : SceneTest
{
    static void Sees(params string[] l) => Play.Sees(l);
    static string Pass() => Play.Pass();
    static string Next() => Play.Next();
    static ScenarioPlayer Sp => ScenarioPlayer.instance;

    [Fact]
    public void SingleMissionFromMenuThroughSetupToWin()
    {
        Run("click Player_Medic", "click Mission_M01", "click Easy", "pinch 0.5", "drag 900,500 300 200");
        Sees("Text StepValue: Start", "Text StepInfo: Set up the board step by step.", "Button StepPrevious (disabled)");
        Run("click StepNext");
        // Each setup step moves the board camera to a pose of its own.
        Sees("Text StepValue: Step 1 / 3", "Camera BoardCamera: at (-4, 2, -7)");
        Run("click StepNext", "click StepNext", "click StepNext");
        Sees("Text StepValue: End", "Text StepInfo: The board is ready.", "Camera BoardCamera: at (0, 0, -10)", "Button StepNext (disabled)");
        Run("click StepPrevious");
        Sees("Text StepValue: Step 3 / 3", "Camera BoardCamera: at (0, -2, -8)");
        // 350 -> 10 degrees takes the short way, through 0
        Find<Button>("StepPrevious").onClick.Invoke();
        for (int i = 0; i < 40; i++, EngineLoop.Step())
            Assert.InRange((Camera.main.transform.eulerAngles.x + 180) % 360 - 180, -10.01f, 10.01f);
        Sees("Text StepValue: Step 2 / 3", "Camera BoardCamera: at (3, 2, -6)");
        // a step left before its tweens end: the next one's camera pose stands
        Find<Button>("StepNext").onClick.Invoke();
        EngineLoop.Step();
        // The second click comes one frame after the first, while the first step's tweens are
        // still running.
        Find<Button>("StepNext").onClick.Invoke();
        Run("wait 1");
        Sees("Text StepValue: End", "Camera BoardCamera: at (0, 0, -10)");
        // The angle is checked to two decimals, so the rotation has settled at 0.
        Assert.Equal(0f, Camera.main.transform.eulerAngles.x, 2);
        Run("click StepReady");
        Sees("Text HintText: Cubes <sprite name=\"cube\"> mark resources.");
        Run("click HintNext", "click HintDone");
        Sees("Text MissionTitle: FIRST LANDING", "Text RoundUnit: Sol", "Text IntroOutroMessage: The lander touches down. Build a base before the supplies run out.");
        // A single mission opens with its intro popup, then the round's own popups up to the
        // action phases.
        Assert.Equal("IntroOutro,RoundIntro,Facilities,Fluff,Phase,Phase,Phase", Pass());
        // One player starts M01 on round 0 of 4.
        Sees("Text RoundCounter: 0/4", "Button QuitMission");
        // Both objectives are ticked at once, yet the mission goes on until the limit.
        Run("click ToggleQuests", "click Objective1_1", "click Objective1_2");
        for (int i = 0; i < 4; i++)
            Assert.StartsWith("Phase,CleanUp,RoundIntro", Next());
        // The fifth NextRound, past round 4, ends with the outro and the success popup.
        Assert.Equal("Phase,CleanUp,IntroOutro", Next());
        Sees("Text SuccessMessage: Mission accomplished!", "Text ShareLabel: We completed First Landing (Easy)");
        Run("click SuccessAccept");
        Sees("Text MainMenuTitle: Main menu");
    }

    [Fact]
    public void PlayersAndTheRoundsForOneToThreePlayers()
    {
        Run("click Player_Engineer", "click Player_Geologist", "click Player_Medic", "click Player_Geologist");
        // Clicking Geologist twice removes it again, leaving Engineer with id 0 as first player
        // and Medic with id 1.
        Assert.Equal(new[] { "Engineer 0 True", "Medic 1 False" }, PlayerController.instance.players.Select(p => p.name + " " + p.id + " " + p.isFirstPlayer));
        // first round / limit with 2 players, then with 4
        var cases = new[] { ("M01", "0/4", "1/4"), ("M02", "1/4", "1/3"), ("M03", "1/5", "1/3"), ("M04", "1/3", "1/3") };
        foreach (bool four in new[] { false, true })
        {
            // Two more players make four.
            if (four)
                Run("click Player_Geologist", "click Player_Biologist");
            foreach (var (code, few, all) in cases)
            {
                Play.Begin(Play.Sc(code));
                Pass();
                // Example: M01 starts at round 0 of 4 with two players, but at round 1 of 4 with
                // four.
                Assert.Equal(four ? all : few, Sp.roundNumber + "/" + Sp.roundsLimit);
                // Each mission is left through the quit confirmation before the next one begins.
                Run("click QuitMission", "click QuitConfirmAccept");
            }
        }
    }

    [Fact]
    public void ObjectiveWinsOnlyAtTheLimitAndDefeatOffersRestart()
    {
        Run("click Player_Medic");
        Play.Begin(Play.Sc("M03"));
        Pass();
        Sees("Text RoundCounter: 1/5");
        Next();
        Run("click ToggleQuests");
        // After one round the limit drops from 5 to 4, and the objective shows as optional.
        Sees("Text RoundCounter: 2/4", "Text Objective4_1: Keep the lights on (optional)");
        for (int i = 0; i < 2; i++)
            Assert.StartsWith("Phase,CleanUp,RoundIntro", Next());
        // Once rounds 3 and 4 are played, the next NextRound stops at the system check in place of
        // a new round intro.
        Assert.Equal("Phase,CleanUp", Next());
        Sees("Text SystemCheckMessage: Objectives completed. You need at least <b>9</b> working systems.");
        // Rejecting the check at the limit fails the mission, and only restart or reject is
        // offered.
        Run("click SystemCheckReject");
        Sees("Text FailureMessage: Time is up. The mission failed.");
        Assert.False(Play.Has("FailureAccept"));
        Run("click FailureRestart");
        // Restart returns to the difficulty screen of the same mission.
        Sees("Text DifficultyTitle: Night Shift");
        Play.Begin(Play.Sc("M01"));
        // TimeEvent is clicked before the first pass of M01.
        Run("click TimeEvent");
        Pass();
        for (int i = 0; i < 4; i++)
            Assert.StartsWith("Phase,CleanUp,RoundIntro", Next());
        // past the limit: 4/3
        Sp.ExecuteAppAction(new AppAction(AppAction.Type.DecreaseTotalRounds));
        // With the limit now below the round reached, ending the round shows the time-failure
        // popup.
        Assert.Equal("Phase,CleanUp", Next());
        Sees("Text TimeFailureMessage: Time is up. The mission failed.", "Button TimeFailureRestart");
        Run("click TimeFailureReject");
        Sees("Text MainMenuTitle: Main menu");
    }

    [Fact]
    public void RiskWinsOnceQuestsAreDoneWithSystemsCheckAndOutroDecision()
    {
        Run("click Player_Medic", "click Player_Engineer", "click Player_Geologist", "click Player_Biologist");
        Play.Begin(Play.Sc("M02"));
        Pass();
        Sees("Text RoundCounter: 1");
        Run("click ToggleQuests", "click Objective2_1");
        // With the objective ticked, the next round end stops at the system check at once.
        Assert.Equal("Phase,CleanUp", Next());
        Sees("Text SystemCheckMessage: Objectives completed. You need at least <b>6</b> working systems.");
        Run("click SystemCheckReject");
        // Rejecting the check before the limit lets play go on to the next round.
        Assert.StartsWith("RoundIntro", Pass());
        Run("click TimeEvent");
        Next();
        // Accepting leads through the outro to the outro decision, then a quest message, then the
        // time-success popup, since TimeEvent was clicked in this mission.
        Run("click SystemCheckAccept");
        Assert.Equal("IntroOutro", Pass());
        Sees("Text OutroDecisionMessage: Share your spare air with the next outpost?");
        Run("click OutroDecisionAccept");
        Sees("Text QuestMessageMessage: The outpost thanks you. Lose 1 oxygen.");
        Run("click QuestMessageAccept");
        Sees("Text TimeSuccessMessage: You made it in time!");
        Run("click TimeSuccessAccept");
        // In M04 no TimeEvent is clicked before the check.
        Play.Begin(Play.Sc("M04"));
        Pass();
        Run("click ToggleQuests", "click Objective5_1");
        Next();
        Sees("Text SystemCheckMessage: Objectives completed.");
        // the time event belonged to the mission before
        Run("click SystemCheckAccept");
        Pass();
        // The plain success popup shows, not the time-success one.
        Sees("Text SuccessMessage: Mission accomplished!");
    }

    [Fact]
    public void BackShowsThePreviousPopup()
    {
        Run("click Player_Medic", "click Player_Engineer", "click Player_Geologist", "click Player_Biologist");
        Play.Begin(Play.Sc("M01"));
        // FluffReject steps back from the fluff popup to the facilities popup; rejecting again
        // goes back to the round intro.
        Run("click IntroOutroAccept", "click RoundIntroAccept", "click FacilitiesAccept", "click FluffReject");
        Sees("Text FacilitiesMessage: Alarm: habitat");
        Run("click FacilitiesReject");
        Sees("Text RoundIntroMessage: Sol 1/4");
        Run("click RoundIntroAccept", "click FacilitiesAccept", "click FluffAccept", "click PhaseAccept");
        Sees("Text PhaseMessage: Morale\\nCheck the morale track.");
        // Rejecting a phase shows the phase before it, here the event phase of the Touchdown card.
        Run("click PhaseReject");
        Sees("Text PhaseTitle: Touchdown", "Text PhaseMessage: Event\\nEach player takes 2 supplies.");
        Run("click PhaseAccept", "click PhaseAccept");
        Sees("Text PhaseMessage: Production\\nEach facility produces.");
        Run("click PhaseAccept", "click NextRound");
        // QuitMission is disabled while the new round's malfunction phase is shown.
        Sees("Text PhaseMessage: Malfunction\\nRoll for malfunctions.", "Button QuitMission (disabled)");
        Run("click PhaseReject");
        // Rejecting the first phase after NextRound returns to the end of the previous round,
        // where no accept button is left.
        Assert.Equal("", Pass());
        // Rejecting clean-up brings back the malfunction phase.
        Run("click NextRound", "click PhaseAccept", "click CleanUpReject");
        Sees("Text PhaseMessage: Malfunction\\nRoll for malfunctions.");
        Run("click PhaseAccept", "click CleanUpAccept");
        Sees("Text RoundIntroMessage: Sol 2/4");
    }

    [Fact]
    public void QuitHintAndDeath()
    {
        Run("click Player_Medic", "click Player_Engineer");
        Play.Begin(Play.Sc("M04"));
        Pass();
        // M04 offers no Death button.
        Assert.False(Play.Has("Death"));
        Run("click Hint");
        // A mission with no hints shows this fixed message.
        Sees("Text HintMessageMessage: No hints for this mission.");
        // Rejecting the quit confirmation leaves the mission running.
        Run("click HintMessageAccept", "click QuitMission", "click QuitConfirmReject");
        Sees("Text MissionTitle: EVACUATION");
        Run("click QuitMission");
        Sees("Text QuitConfirmMessage: Leave the mission?");
        Run("click QuitConfirmAccept");
        Sees("Text MainMenuTitle: Main menu");
        Play.Begin(Play.Sc("M01"));
        Pass();
        Run("click Hint");
        Sees("Text HintMessageMessage: <b>Quest log</b>: tick objectives as you complete them.\\nDeaths are possible here.");
        Run("click HintMessageAccept", "click Death");
        // Only team members can be picked as dead, and Geologist did not join.
        Assert.False(Play.Has("Dead_Geologist"));
        Run("click DeadCancel", "click Death", "click Dead_Engineer");
        // A death fails the mission, and restart returns to that mission's difficulty screen.
        Sees("Text FailureMessage: Engineer has died.");
        Run("click FailureRestart");
        Sees("Text DifficultyTitle: First Landing");
    }
}
