/*
 * Runs one scenario of a turn-based mission on a Unity object. It starts, resumes or restarts a
 * run, builds and shuffles an event deck, and advances rounds through a popup queue on
 * popupsMangager, where each screen calls Tick to continue or Back to return. RoundStart draws and
 * processes a card, autosaves, and queues the round's messages, which end in PhaseActionStart or
 * ScenarioWin. GoNextRound queues the malfunction and cleanup reminders, whose confirm leads to
 * the victory test, then the defeat test, then the next RoundStart. Round counter, limits, decks,
 * date and restore point are shared by these steps and written to the "Current Game" autosave
 * through SaveState and RestoreState.
 */
using Ixtato.Extensions;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScenarioPlayer : MonoBehaviour
{
    #region Inner Classes

    /// <summary>
    /// Card text is chosen per level through Card.GetText. The level is passed to the stats and the
    /// share label, and is stored by Save.
    /// </summary>
    public enum DifficultyLevel
    {
        Easy = 0,
        Medium = 1,
        Hard = 2,
    }

    /// <summary>
    /// Labels the phase reminder screens that the popup queue shows for each step of a round.
    /// </summary>
    public enum RoundPhase
    {
        Event = 0,                                              
        Production = 1,                           
        Morale = 2,
        Actions = 3,
        Malfunction = 4,
        Cleanup = 5,
    }
	#endregion

	#region Variables

	/// <summary>
	/// Set in Awake, so the most recently awakened player is the one that other code and
	/// CardProcess reach.
	/// </summary>
	public static ScenarioPlayer instance;
    /// <summary>
    /// The single autosave slot that SaveCurrentGame, IsCurrentGameSaved, RemoveCurrentGame and
    /// LoadCurrentGame all point at.
    /// </summary>
    private const string AUTOSAVE_CURRENT_GAME_NAME = "Current Game";
    /// <summary>
    /// SaveState stores this as an int and RestoreState casts it back, so reordering the members
    /// changes how existing autosaves are read. ScenarioRestore uses it to pick where a resumed run
    /// re-enters.
    /// </summary>
    public enum RestorePoint
    {
        DontSaveNow,
        RoundStart,
        ActionPhase,
        RoundEnd
    }

    /// <summary>
    /// Backing field for roundNumber. Assign through the property so the on-screen counter stays in
    /// step.
    /// </summary>
    private int _roundNumber;
    /// <summary>
    /// True while the link is up. Save stores it as 1 or 2, and a campaign win shows mission
    /// rewards only while it is true.
    /// </summary>
    private bool MCEIStatus = true;

    public ActionPanel actionPanel;
    /// <summary>
    /// Id of the card drawn this round. It is saved so a resume at RoundStart can rebuild that
    /// round's messages without drawing again.
    /// </summary>
    private int activeCardRefID;
    /// <summary>
    /// Zero means no switch is pending. A nonzero id makes the next RoundStart swap to that
    /// scenario instead of playing a round.
    /// </summary>
    private int alternativeScenario;
    public CampaignMissionSummary campaignMissionSummary;
    public GameObject deathButton;
    public UIScreen defaultFallbackScreen;
    /// <summary>
    /// Draw pile of card ids, with index 0 as the top card taken by DrawNonScenarioCard.
    /// </summary>
    public List<int> eventDeckCardIDs;
    public Button exitButton;
    /// <summary>
    /// Round on which a single mission may draw a tagged hardcore card, or -1 when none is rolled.
    /// </summary>
    private int hardcoreEventRound;
    /// <summary>
    /// When true, the counter shows only the current round, with no "/limit" part.
    /// </summary>
    private bool hideTotalRounds;
    private bool isHardcoreEventPossible;
    private bool isTimeEvent;
    public UIScreen loadingFallbackScreen;
    public MissionReward missionReward;
    public Text numberOfRoundsText;
    private string outro;
    private AppAction outroAction;
    public PopupsManager popupsMangager;
    /// <summary>
    /// Set to DontSaveNow while a round is being set up, and moved to RoundStart or ActionPhase
    /// just before each autosave.
    /// </summary>
    private ScenarioPlayer.RestorePoint restorePoint;
    public Text roundTypeText;
    private Scenario.RoundUnitType roundUnit;
    /// <summary>
    /// Cards tied to specific rounds, kept sorted by how many rounds each lists. DrawScenarioCard
    /// removes rounds and entries as they are used.
    /// </summary>
    public List<ScenarioCard> scenarioCards;
    private string scenarioCode;
    private string scenarioFAQ;
    private int scenarioId;
    private string scenarioName;
    public WinShareController shareLabel;
    /// <summary>
    /// Suppresses the facilities alarm screen in MessagesQueueGenerate once an AppAction sets it.
    /// Only a new ScenarioInit clears it.
    /// </summary>
    private bool skipMalfunctionPhase;
    public Text title;
    private Scenario.WinningType winningType;
    /// <summary>
    /// Compared against 100, which stands for no threshold roll; other non-negative values appear
    /// in the victory check text as winThreshold + 1.
    /// </summary>
    private int winThreshold;

    #endregion

    #region Properties

    public bool isCampaign { get; private set; }

    /// <summary>
    /// The setter rewrites the counter text as "n" or "n/limit", for example round 3 with a limit
    /// of 10 shows "3/10". Code that changes roundsLimit or hideTotalRounds assigns roundNumber to
    /// itself to redraw this text.
    /// </summary>
    public int roundNumber {
        get {
            return _roundNumber;
        }
        private set
        {
            _roundNumber = value;
            numberOfRoundsText.text = _roundNumber.ToString();
            if (!hideTotalRounds)
                numberOfRoundsText.text += "/" + roundsLimit.ToString();
        }
    }

    /// <summary>
    /// Changing this alone does not refresh the counter text; callers reassign roundNumber
    /// afterwards.
    /// </summary>
    public int roundsLimit { get; private set; }

    /// <summary>
    /// Advanced once per round by RoundStart and stamped on follow-ups and log records.
    /// </summary>
    public MartianDate date { get; private set; }

    public string scenarioNameUC { get; private set; }

    public bool isDeathPossible { get; private set; }

    public DifficultyLevel difficulty { get; private set; }

    #endregion  Properties

    #region Init Methods

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Gives single missions a configured date with a random offset. It resets isTimeEvent before
    /// init, so SetTimeEvent has to be called after this start for it to count.
    /// </summary>
    public void ScenarioSingleStart(Scenario s, DifficultyLevel difficulty)
    {
        GlobalAudio.instance.PlayScenarioMusic();
        SetRandomDate();
        isTimeEvent = false;
        ScenarioInit(s, difficulty, false);
    }

    /// <summary>
    /// Uses a new MartianDate built from the campaign's date, then runs the same init as a single
    /// mission with the campaign flag set.
    /// </summary>
    public void ScenarioCampaignStart(Scenario s, DifficultyLevel difficulty, MartianDate date)
    {
        GlobalAudio.instance.PlayScenarioMusic();
        this.date = new MartianDate(date);
        isTimeEvent = false;
        ScenarioInit(s, difficulty, true);
    }

    /// <summary>
    /// Does nothing without an autosave. Loading fills the saved fields first, then the scenario is
    /// looked up by the restored scenarioId. Campaign runs go through CampaignController and other
    /// runs through ScenarioRestore. An unknown id leaves the screen shown with no restore.
    /// </summary>
    public void ScenarioResume()
    {
        if (!IsCurrentGameSaved())
            return;
        GlobalAudio.instance.PlayScenarioMusic();
        actionPanel.NotificationsFlush();
        ScreensManager.ShowScreen(GetComponentsInParent<UIScreen>(true)[0]);
        LoadCurrentGame();
        Scenario s = FileStructureInterface.instance.scenarios.Find(x => x.id == this.scenarioId);
        if (s != null)
        {
            if (isCampaign)
                CampaignController.instance.ScenarioRestore(s);
            else
                ScenarioRestore(s);
        }
    }

    /// <summary>
    /// Records the win, noting whether the 13-player round-0 start was used, then runs the
    /// scenario's outro action. The popups are chained through callbacks: optional outro text, then
    /// an optional outro decision, then finalAction.
    /// </summary>
    public void ScenarioWin()
    {
        CampaignStats.instance.ScenarioWin(IsRound0());

        ExecuteAppAction(outroAction);

        // Runs after the outro steps. It removes the autosave first, so the run cannot be resumed
        // after winning. A campaign's last scenario hands off to WinCampaign. Earlier scenarios
        // show rewards only when a reward panel exists and the link is up, then the summary, then
        // exit.
        System.Action finalAction = delegate ()
        {
            shareLabel.Set(difficulty);
            RemoveCurrentGame();
            if (isCampaign)
            {
                if (CampaignController.instance.IsPlayingLastScenario())
                {
                    CampaignController.instance.WinCampaign();
                }
                else
                {
                    if (missionReward != null && MCEIStatus)
                    {
                        missionReward.ShowRewards(delegate ()
                        {
                            campaignMissionSummary.Show(delegate ()
                            {
                                ScenarioBreakAndExit(true);
                            });
                        });
                    }
                    else
                    {
                        campaignMissionSummary.Show(delegate ()
                        {
                            ScenarioBreakAndExit(true);
                        });
                    }
                }
            }
            else
            {
                if (isTimeEvent)
                {
                    popupsMangager.timeMissionSuccesMessage.Show(string.Empty, string.Empty, delegate ()
                    {
                        ScenarioBreakAndExit(true);
                    });
                }
                else
                {
                    popupsMangager.missionSuccessMessage.Show(string.Empty, string.Empty, delegate ()
                    {
                        ScenarioBreakAndExit(true);
                    });
                }
            }
        };


        Scenario s = FileStructureInterface.instance.scenarios.Find(x => x.id == this.scenarioId);

        // With an outro decision, either answer shows its own result text before finalAction.
        // Otherwise finalAction follows the outro directly.
        System.Action afterOutroAction;
        if (s != null && !string.IsNullOrEmpty(s.outroDecision))
        {
            System.Action outroDecisionPositive = delegate ()
            {
                popupsMangager.questMessage.Show(scenarioNameUC, s.outroDecisionResultPositive, finalAction);
            };

            System.Action outroDecisionNegative = delegate ()
            {
                popupsMangager.questMessage.Show(scenarioNameUC, s.outroDecisionResultNegative, finalAction);
            };

            afterOutroAction = delegate () {
                popupsMangager.outroDecisionMessage.Show(scenarioNameUC, s.outroDecision, outroDecisionPositive, outroDecisionNegative);
            };
        }
        else
        {
            afterOutroAction = finalAction;
        }

        // The "O" suffix on the scenario code keys the outro, matching "I" for the intro and "R"
        // plus the round number for round intros.
        if (!string.IsNullOrEmpty(outro))
            popupsMangager.introOutroScreen.Show(I18n.instance.GetValue("Outro"), outro, scenarioCode + "O", 0.2f, afterOutroAction);
        else
            afterOutroAction();
    }

    /// <summary>
    /// Quitting passes false, so the autosave is kept and the continue button can still resume this
    /// run.
    /// </summary>
    public void ScenarioQuit()
    {
        popupsMangager.quitConfirm.Show(string.Empty, I18n.instance.GetValue("QuitMissionConfirmationMessage"), delegate ()
        {
            ScenarioBreakAndExit(false);
        });
    }

    /// <summary>
    /// Called when the player ends the action phase; the rest of the round flows from the
    /// malfunction reminder.
    /// </summary>
    public void GoNextRound()
    {
        PhaseMalfunctionStart();
    }

    /// <summary>
    /// scenarioFAQ already holds localized fallback text when the scenario had none.
    /// </summary>
    public void HintDisplay()
    {
        popupsMangager.hintMessage.Show(I18n.instance.GetValue("Hint"), I18n.ConvertToRichTxt(scenarioFAQ));
    }
	#endregion  Init Methods

	#region Events Methods

	/// <summary>
	/// Ignored when the scenario does not allow deaths; the death button is hidden in that case
	/// too.
	/// </summary>
	public void DeathStart()
    {
        if (isDeathPossible)
        {
            popupsMangager.deadPlayerSelectionScreen.Show();
        }
    }

    /// <summary>
    /// Mirrors TestDefeatConditions: a death drops the autosave at once (a campaign death also fails
    /// the scenario), and only the first campaign scenario and single missions offer a restart.
    /// </summary>
    public void DeathConfirm(string deadPlayerName)
    {
        if (isCampaign)
        {
            CampaignStats.instance.ScenarioBreakOrFail();
            RemoveCurrentGame();
        }
        else
            RemoveCurrentGame();

        // In a campaign only one of these is set. The first campaign scenario offers a restart,
        // and later ones get a fail action that leaves to loadingFallbackScreen. Single missions
        // always offer a restart.
        System.Action restartOrResumeAction = null;
        System.Action failAction = null;
        if (isCampaign)
        {
            // first scenario
            if (CampaignController.instance.IsPlayingFirstScenario())
            {
                restartOrResumeAction = delegate()
                {
                    ScenarioRestart();
                };
            }
            else
            {
                failAction = delegate () {
                    ScenarioBreakAndExit(true, loadingFallbackScreen);
                };
            }
        }            
        else {
            restartOrResumeAction = delegate()
            {
                ScenarioRestart();
            };
        }

        // Built as the dead player's name, a space, the localized suffix and a period.
        var reasonText = deadPlayerName + " " + I18n.instance.GetValue("PlayerDeadSuffix") + ".";

        if (isTimeEvent)
        {
            popupsMangager.timeMissionFailureMessage.Show(string.Empty, reasonText, failAction, restartOrResumeAction, delegate ()
            {
                ScenarioBreakAndExit(true);
            }, MissionFailureScreen.FailReason.PlayerDead);
        }
        else
        {
            popupsMangager.missionFailureMessage.Show(string.Empty, reasonText, failAction, restartOrResumeAction, delegate ()
            {
                ScenarioBreakAndExit(true);
            }, MissionFailureScreen.FailReason.PlayerDead);
        }
    }

    #endregion  Events Methods

    #region Common Methods

    /// <summary>
    /// Order matters here. The old autosave is removed first, and no save happens until RoundStart
    /// marks a restore point. isCampaign and the scenario fields must be set before
    /// HardcoreEventRoundRoll reads them. roundsLimit must be set before roundNumber so the counter
    /// text shows the right limit.
    /// </summary>
    private void ScenarioInit(Scenario s, DifficultyLevel difficulty, bool isCampaign, int roundNumberOverride = -1)
    {
        RemoveCurrentGame();
        restorePoint = RestorePoint.DontSaveNow;
        shareLabel.PrepareForWin(s);
        // Reapplies the current link state. After ScenarioBreakAndExit that state is up again, and
        // on an alternative scenario swap it carries over.
        MCEIToggle(MCEIStatus);

        ScreensManager.ShowScreen(GetComponentsInParent<UIScreen>(true)[0]);
		popupsMangager.Activate();
		actionPanel.NotificationsFlush();

        this.isCampaign = isCampaign;
        this.difficulty = difficulty;
        CampaignStats.instance.ScenarioStart(isCampaign, difficulty);
        ScenarioPermamentParamsSetup(s);

        alternativeScenario = 0;
        skipMalfunctionPhase = false;
        hideTotalRounds = false;
        roundsLimit = s.numberOfRounds;
        roundNumber = 0;

        // With 13 players, roundNumberFor13Players chooses a variant. With 0, play starts at -1 so
        // the first RoundStart plays round 0. With 100, one extra round is added, so 8 rounds
        // becomes 9. A larger value replaces the limit, so 10 with 8 gives 10. Smaller nonzero
        // values, such as 5 with 8, change nothing.
        if (PlayerController.instance.Is13Players())
        {
            if (s.roundNumberFor13Players == 0)
            {
                // start from round 0
                roundNumber = -1;
            }
            else if (s.roundNumberFor13Players == 100)
            {
                // add extra round
                roundsLimit++;
            }
            else if (s.roundNumberFor13Players > roundsLimit)
            {
                // set custom value
                roundsLimit = s.roundNumberFor13Players;
            }
        }
        // AltScenarioSwap passes the current round here, so numbering continues; the next
        // RoundStart then plays the following round.
        if (roundNumberOverride >= 0 )
        {
            roundNumber = roundNumberOverride;
        }

        HardcoreEventRoundRoll();
        DeckGenerate(s);
        DeckShuffle();

        AdventuresController.instance.PrepareForScenario(s.adventureTags);
        FollowupsController.instance.PrepareForScenario();
        LogController.instance.PrepareForScenario();
        QuestsController.instance.PrepareForScenario();
        if(s.quests != null)
        {
            foreach(var qId in s.quests)
            {
                QuestsController.instance.AddQuest(qId, false);
            }
        }

        // The intro action runs before the first round, so hidden totals or changed limits already
        // apply when round 1 is drawn.
        ExecuteAppAction(s.introAction);

        if (!string.IsNullOrEmpty(s.intro))
            popupsMangager.introOutroScreen.Show(scenarioNameUC, s.intro, scenarioCode + "I", 1.2f, RoundStart);
        else
            RoundStart();
    }

    /// <summary>
    /// Expects RestoreState to have filled the saved fields. It re-applies only the scenario-level
    /// settings and does not rebuild the decks. At RoundStart it rebuilds the message queue for the
    /// saved card without drawing or processing it again. At ActionPhase it reopens the action
    /// panel, which saves again. At DontSaveNow it exits and removes the autosave.
    /// </summary>
    public void ScenarioRestore(Scenario s)
    {
        CampaignStats.instance.ScenarioRestore();
        shareLabel.PrepareForWin(s);
		popupsMangager.Activate();

        ScenarioPermamentParamsSetup(s);
        MCEIToggle(MCEIStatus);

        switch (restorePoint)
        {
            case RestorePoint.RoundStart:
                MessagesQueueGenerate(GetCardByID(activeCardRefID));
                ExitButtonToggle(false);
                popupsMangager.Tick();
                break;
            case RestorePoint.ActionPhase:
                PhaseActionStart();
                break;
            case RestorePoint.DontSaveNow:
                ScenarioBreakAndExit(true);
                break;
        }
    }

    /// <summary>
    /// Copies the settings that come from scenario data rather than from the save. Both a fresh
    /// init and a restore call it.
    /// </summary>
    private void ScenarioPermamentParamsSetup(Scenario s)
    {
        scenarioId = s.id;
        scenarioName = s.title;
        title.text = scenarioNameUC = scenarioName.ToUpperInvariant();
        scenarioCode = s.code;
        roundUnit = s.roundUnitType;
        roundTypeText.text = s.roundUnitType == Scenario.RoundUnitType.Hour ? I18n.instance.GetValue("RoundUnitHour") : I18n.instance.GetValue("RoundUnitSOL");
        winningType = s.winningType;
        winThreshold = s.winThreshold;
        outro = s.outro;
        outroAction = s.outroAction;
        scenarioFAQ = string.IsNullOrEmpty(s.faq) ? I18n.instance.GetValue("EmptyScenarioFaqInfo") : s.faq;
        popupsMangager.hintMessage.ScrollPositionReset();
        isDeathPossible = s.deathPossiblity;
        isHardcoreEventPossible = s.hardcoreEvent;

        deathButton.SetActive(isDeathPossible);
    }

    /// <summary>
    /// MCEI is set back to up for the next mission. A break also records a failure in the stats
    /// while a mission is in progress, so the break that follows a win records none.
    /// </summary>
    private void ScenarioBreakAndExit(bool flushAutoSave, UIScreen fallbackScreen = null)
    {
        // Puts the link back up before leaving, so the next mission does not inherit a down state.
        MCEIToggle(true);
        popupsMangager.Reset();
		popupsMangager.Hide();
        if (flushAutoSave)
            RemoveCurrentGame();
        // Callers that pass no screen land on defaultFallbackScreen.
        if (fallbackScreen == null)
            fallbackScreen = defaultFallbackScreen;
        ScreensManager.ShowScreen(fallbackScreen);
        CampaignStats.instance.ScenarioBreakOrFail();
    }

    /// <summary>
    /// A campaign restarts through CampaignController. A single mission reopens difficulty choice
    /// for the same scenario, and an unknown id just exits.
    /// </summary>
    private void ScenarioRestart()
    {
        if (isCampaign)
        {
            CampaignController.instance.ScenarioStart();
        }
        else
        {
            Scenario s = FileStructureInterface.instance.scenarios.Find(x => x.id == this.scenarioId);
            if (s != null)
            {
                DifficultyChoiceScreen.instance.Setup(s);
                ScreensManager.ShowScreen(DifficultyChoiceScreen.instance.GetComponentsInParent<UIScreen>(true)[0]);
            }
            else
            {
                ScenarioBreakAndExit(true);
            }
        }
    }

    public void SetTimeEvent()
    {
        isTimeEvent = true;
    }

    #endregion  Init Methods

    #region Scenario Round Methods

    /// <summary>
    /// A pending alternative scenario replaces this round. The swap re-enters ScenarioInit, which
    /// comes back here with the pending id cleared.
    /// </summary>
    private void RoundStart()
    {
        if(alternativeScenario != 0)
        {
            AltScenarioSwap();
            return;
        }

        roundNumber++;
        date.Tick(roundUnit);
        // The round is not resumable while the card is drawn and processed. It becomes resumable
        // once it is marked RoundStart and saved, so a resume replays this round's messages
        // instead of drawing again.
        restorePoint = RestorePoint.DontSaveNow;
        CampaignStats.instance.RoundStart();
        LogController.instance.RoundTick();
        QuestsController.instance.RoundTick();
        FollowupsController.instance.RoundTick();
        this.activeCardRefID = DrawTopCard();
        // An id with no matching card gives null here. CardProcess skips null, and
        // MessagesQueueGenerate falls back to an alarm at a random facility.
        CardProcess(GetCardByID(this.activeCardRefID));
        restorePoint = RestorePoint.RoundStart;
        SaveCurrentGame();
        MessagesQueueGenerate(GetCardByID(activeCardRefID));

        ExitButtonToggle(false);
		popupsMangager.Tick();
    }

    /// <summary>
    /// Victory is checked before defeat. When a victory popup is shown, its decline path calls
    /// RoundFinalizeEnd, so the defeat check still runs.
    /// </summary>
    private void RoundFinalizeStart()
    {
        if (!TestVictoryConditions())
        {
            RoundFinalizeEnd();
        }
    }

    /// <summary>
    /// With no defeat the next round starts at once; a defeat leaves control with the failure
    /// popup.
    /// </summary>
    private void RoundFinalizeEnd()
    {
        if (!TestDefeatConditions())
        {
            RoundStart();
        }
    }

    #endregion  Scenario Round Methods

    #region Round Phases Methods

    /// <summary>
    /// Quitting is allowed only here, and this restore point makes a resume reopen the action panel
    /// directly.
    /// </summary>
    private void PhaseActionStart()
    {
        ExitButtonToggle(true);
        popupsMangager.Reset();
        restorePoint = RestorePoint.ActionPhase;
        SaveCurrentGame();
        actionPanel.Show(ActionPanel.Content.Log);
    }

    /// <summary>
    /// Exit is locked while the queue runs. The malfunction reminder's Back re-enables it, since
    /// Back returns toward the action phase. The cleanup screen's confirm finishes the round
    /// through RoundFinalizeStart. This queue is built even when skipMalfunctionPhase is set.
    /// </summary>
    private void PhaseMalfunctionStart()
    {
        ExitButtonToggle(false);
        popupsMangager.Reset();

        popupsMangager.Push(delegate ()
        {
            popupsMangager.phaseReminderScreen.ShowDefaultMessage(scenarioNameUC, RoundPhase.Malfunction, popupsMangager.Tick, delegate ()
            {
                ExitButtonToggle(true);
            });
        });

        popupsMangager.Push(delegate ()
        {
            popupsMangager.cleanUpScreen.ShowDefaultMessage(scenarioNameUC, RoundPhase.Cleanup, RoundFinalizeStart, popupsMangager.Back);
        });

		popupsMangager.Tick();
    }

    #endregion  Round Phases Methods

    #region Round Fin & Win & Defeat Conditions

    /// <summary>
    /// A Risk scenario wins once mandatory quests are done, at any round. An Objective scenario,
    /// and any other type, also needs roundNumber at or past roundsLimit. When victory is found
    /// this returns true and the popup callbacks take over: confirm calls ScenarioWin, decline
    /// calls RoundFinalizeEnd.
    /// </summary>
    private bool TestVictoryConditions()
    {
        bool roundAdditionalVictoryCheck = false;
        bool victory = false;

        switch (winningType)
		{
		case Scenario.WinningType.Risk:
			if(QuestsController.instance.AreMandatoryQuestsDone())
			{
				victory = true;
				// Campaign Risk scenarios with a threshold of 100 skip the system check. If they
				// finish early they get the campaign completed prompt below instead.
				roundAdditionalVictoryCheck = (!isCampaign || (winThreshold != 100));
			}
			break;
		case Scenario.WinningType.Objective:
		default:
			if (roundNumber >= roundsLimit && QuestsController.instance.AreMandatoryQuestsDone())
			{
				victory = true;
				roundAdditionalVictoryCheck = (winThreshold != 100);
			}
                break;
        }

        if (victory)
        {
            if (roundAdditionalVictoryCheck)
            {
                // With a threshold from 0 to 99 the message names winThreshold + 1, so a threshold
                // of 5 shows <b>6</b>. A negative threshold shows no threshold part.
                popupsMangager.systemCheckMessage.Show(I18n.instance.GetValue("CheckSystems"), I18n.instance.GetValue("ObjectiveCompletedMessage") +
                                            (winThreshold != 100 && winThreshold >= 0 ? " " + I18n.instance.GetValue("ThresholdCheckPartAMessage") +
                                            " <b>" + (winThreshold + 1).ToString() + "</b> " + I18n.instance.GetValue("ThresholdCheckPartBMessage") : ""),
                                            ScenarioWin,
                                            RoundFinalizeEnd);
            }
            else if (roundNumber < roundsLimit)
            {
                popupsMangager.systemCheckMessage.Show(I18n.instance.GetValue("Completed"), I18n.instance.GetValue("ObjectiveInCampaignCompletedMessage"), ScenarioWin, RoundFinalizeEnd);
            }
            else
            {
                // Reached for Objective wins with threshold 100 and late campaign Risk wins, with
                // no prompt.
                ScenarioWin();
            }
        }

        return victory;
    }

    /// <summary>
    /// The mission is lost once the round reaches or passes the limit. The autosave is removed (and in
    /// a campaign the stats are marked failed) before the popup appears, so backing out of the popup
    /// cannot bring the run back.
    /// </summary>
    private bool TestDefeatConditions()
    {
        if (roundNumber >= roundsLimit)
        {
            System.Action defaultAction = null;
            System.Action failAction = null;
            string defaultCause;

            // A campaign's first scenario offers a restart; later ones only offer a default action
            // that leaves to loadingFallbackScreen. Single missions offer a restart.
            if (isCampaign)
            {
                CampaignStats.instance.ScenarioBreakOrFail();
                RemoveCurrentGame();
                defaultCause = I18n.instance.GetValue("FailCampaignMissionMessage");
                // first scenario
                if (CampaignController.instance.IsPlayingFirstScenario())
                {
                    failAction = delegate()
                    {
                        ScenarioRestart();
                    };
                }
                else
                {
                    defaultAction = delegate ()
                    {
                        ScenarioBreakAndExit(true, loadingFallbackScreen);
                    };
                }
            }
            else
            {
                RemoveCurrentGame();
                failAction = delegate ()
                {
                    ScenarioRestart();
                };
                defaultCause = I18n.instance.GetValue("FailScenarioMessage");
            }

            if (isTimeEvent)
            {
                popupsMangager.timeMissionFailureMessage.Show(string.Empty, defaultCause, defaultAction, failAction, delegate ()
                {
                    ScenarioBreakAndExit(true);
                }, MissionFailureScreen.FailReason.Fail);
            }
            else
            {
                popupsMangager.missionFailureMessage.Show(string.Empty, defaultCause, defaultAction, failAction, delegate ()
                {
                    ScenarioBreakAndExit(true);
                }, MissionFailureScreen.FailReason.Fail);
            }

            // Returning true stops the round loop; the popup's callbacks decide what happens next.
            return true;
        }

        return false;
    }

    #endregion Round Fin & Win & Defeat Conditions

    #region Cards Methods

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the +1 makes the configured maximum
    /// reachable. For example, a min of 3 and a max of 6 rolls from 3 to 6. Campaigns and scenarios
    /// without the flag get -1.
    /// </summary>
    private void HardcoreEventRoundRoll()
    {
        if (!isCampaign && isHardcoreEventPossible)
            hardcoreEventRound = Random.Range(Configuration.instance.gameplayConfig.hardcoreEventRoundNumberMin, Configuration.instance.gameplayConfig.hardcoreEventRoundNumberMax + 1);
        else
            hardcoreEventRound = -1;
    }

    /// <summary>
    /// Linear search over all card data. A missing id logs an error and returns null.
    /// </summary>
    public Card GetCardByID(int id)
    {
        Card c = FileStructureInterface.instance.cards.Find(x => x.id == id);
        if (c == null)
            Debug.LogError("Can't find card id: " + id);
        return c;
    }

    /// <summary>
    /// Entries with no turns go into the draw pile; the rest are scheduled cards. The sort puts
    /// entries with fewer rounds first. For each card tag one random card carrying it is added,
    /// skipping cards already in the pile. If every tagged card is already there, that tag adds
    /// nothing.
    /// </summary>
    private void DeckGenerate(Scenario s)
    {
        eventDeckCardIDs = new List<int>();
        scenarioCards = new List<ScenarioCard>();

        foreach (var sc in s.cards)
        {
            if (sc.turns == null || sc.turns.Count == 0)
                eventDeckCardIDs.Add(sc.cardID);
            else
                scenarioCards.Add(new ScenarioCard(sc));
        }

        scenarioCards.Sort(delegate (ScenarioCard x, ScenarioCard y)
        {
            return x.turns.Count.CompareTo(y.turns.Count);
        });

        if (s.cardTags != null)
        {
            foreach (string tag in s.cardTags)
            {
                List<Card> temp = new List<Card>(FileStructureInterface.instance.cards.FindAll(x => x.tags.Contains(tag)));
                while (temp.Count > 0)
                {
                    int i = Random.Range(0, temp.Count);
                    if (!eventDeckCardIDs.Contains(temp[i].id))
                    {
                        eventDeckCardIDs.Add(temp[i].id);
                        break;
                    }
                    else
                        temp.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Makes 2n random swaps, for example 10 for a 5-card pile, and skips pairs that pick the same
    /// index. A pile of 0 or 1 cards is left unchanged.
    /// </summary>
    private void DeckShuffle()
    {
        if (eventDeckCardIDs != null && eventDeckCardIDs.Count > 1)
        {
            for (int i = 0; i < eventDeckCardIDs.Count * 2; i++)
            {
                int r = Random.Range(0, eventDeckCardIDs.Count);
                int l = Random.Range(0, eventDeckCardIDs.Count);
                if (r != l)
                {
                    int t = eventDeckCardIDs[r];
                    eventDeckCardIDs[r] = eventDeckCardIDs[l];
                    eventDeckCardIDs[l] = t;
                }
            }
        }
    }

    /// <summary>
    /// Priority order is a hardcore card on its rolled round, then a card scheduled for this round,
    /// then the top of the draw pile. A hardcore draw removes nothing from either deck. Returns 0
    /// when every source is empty.
    /// </summary>
    private int DrawTopCard()
    {
        int id;

        if (!isCampaign && isHardcoreEventPossible && roundNumber == hardcoreEventRound)
        {
            id = DrawHardcoreCard();
            if (id > 0)
                return id;
        }

        id = DrawScenarioCard();
        if (id <= 0)
        {
            if (eventDeckCardIDs != null && eventDeckCardIDs.Count > 0)
            {
                id = DrawNonScenarioCard();
            }
            else
            {
                Debug.LogError("No cards to play!");
                return 0;
            }
        }

        return id;
    }

    /// <summary>
    /// Collects the entries listing this round whose card data exists. With two or more, one is
    /// picked at random. With fewer, the result is the last single-turn entry scheduled for this
    /// round, if any, so a lone multi-turn entry is not drawn. Every available entry loses this
    /// round, and only the chosen one leaves the list.
    /// </summary>
    private int DrawScenarioCard()
    {
        if (scenarioCards != null && scenarioCards.Count > 0)
        {
            List<ScenarioCard> availableCards = new List<ScenarioCard>();
            ScenarioCard mandatory = null;

            for (int i = 0; i < scenarioCards.Count; i++)
            {
                var card = scenarioCards[i];
                if (card.turns.Contains(roundNumber))
                {
                    if (card.turns.Count == 1)
                        mandatory = card;
                    if (FileStructureInterface.instance.cards.Find(x => x.id == card.cardID) != null)
                        availableCards.Add(card);
                }
            }

            if (availableCards.Count > 1)
            {
                int id = Random.Range(0, availableCards.Count);
                mandatory = availableCards[id];
            }

            foreach (ScenarioCard c in availableCards)
            {
                c.turns.Remove(roundNumber);
            }

            if (mandatory != null)
            {
                scenarioCards.Remove(mandatory);
                return mandatory.cardID;
            }
        }

        return 0;
    }

    /// <summary>
    /// The caller checks that the pile is not empty before calling.
    /// </summary>
    private int DrawNonScenarioCard()
    {
        int id = eventDeckCardIDs[0];
        eventDeckCardIDs.RemoveAt(0);
        return id;
    }

    /// <summary>
    /// Picks at random among all cards with the configured tag, or returns -1 when none carry it.
    /// </summary>
    private int DrawHardcoreCard()
    {
        string tag = Configuration.instance.gameplayConfig.hardcoreEventCardTag;
        List<Card> temp = new List<Card>(FileStructureInterface.instance.cards.FindAll(x => x.tags.Contains(tag)));

        if (temp != null && temp.Count > 0)
        {
            int id = Random.Range(0, temp.Count);
            return temp[id].id;
        }

        return -1;
    }

    /// <summary>
    /// Removes from the draw pile each card whose tag count equals the active card's and whose tags
    /// all appear on it. For example, with active tags {a,b}, {b,a} is removed while {a} and {a,c}
    /// stay. The i-- rechecks the index that the removal shifted. A missing active card leaves tags
    /// empty, so only untagged cards match.
    /// </summary>
    private void RemoveCardsWithSameTags()
    {
        List<string> tags = new List<string>();
        Card c = FileStructureInterface.instance.cards.Find(x => x.id == activeCardRefID);
        if (c != null)
            tags = new List<string>(c.tags);

        for (int i = 0; i < eventDeckCardIDs.Count; i++)
        {
            Card dc = FileStructureInterface.instance.cards.Find(x => x.id == eventDeckCardIDs[i]);
            if (dc.tags.Count == tags.Count)
            {
                int counter = 0;
                for (int t = 0; t < dc.tags.Count; t++)
                {
                    if (tags.Contains(dc.tags[t]))
                        counter++;
                }
                if (counter == dc.tags.Count)
                {
                    eventDeckCardIDs.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// Null is ignored. A card with a follow-up registers it under the first player's profession
    /// and the current date. A follow-up quest is started at once. The entry action runs before the
    /// log record. Cards that lead to an alternative scenario get the longer configured log
    /// lifespan.
    /// </summary>
    private void CardProcess(Card c)
    {
        if (c != null)
        {
            if (c.followupID > 0)
            {
                var followupInfo = new FollowupInfo(FollowupInfo.Type.Card, c.id, GetFirstPlayerProffession(roundNumber), date);
                FollowupsController.instance.AddFollowup(followupInfo);
            }

            if (c.followupQuestID > 0)
            {
                QuestsController.instance.AddQuest(c.followupQuestID, autoStart: true);
            }
            
            instance.ExecuteAppAction(c.entryAction);

            int lifeSpan = (c.altScenarioID > 0) ? Configuration.instance.gameplayConfig.logEntryWithAltScenarioLifeSpanRounds : Configuration.instance.gameplayConfig.logEntryDefaultLifeSpanRounds;
            LogController.instance.AddRecord(c.id, lifeSpan, GetFirstPlayerProffession(roundNumber), date);
        }
    }

    #endregion  Cards Methods

    #region Follow-ups

    /// <summary>
    /// Reset empties the queue before anything is pushed. The queue holds the round intro,
    /// triggered card follow-ups, active threats, triggered adventure consequences, then the card's
    /// screens. Next come morale and production, unless the card takes the link down. A link-down
    /// card ends the round in ScenarioWin instead of the action phase.
    /// </summary>
    private void MessagesQueueGenerate(Card activeCard)
    {
		popupsMangager.Reset();

        popupsMangager.Push(delegate ()
        {
            popupsMangager.roundIntroMessage.Show(
                scenarioNameUC, RoundCounterTextGenerate(roundUnit, roundNumber, roundsLimit, hideTotalRounds), 
                scenarioCode + "R" + roundNumber.ToString(), popupsMangager.Tick);
        });

        MessagesAddCardsFollowups();
        MessagesAddThreatNotifications();
        MessagesAddAdventureFollowups();

        if (activeCard != null)
        {
            if (!skipMalfunctionPhase)
            {
                popupsMangager.Push(delegate ()
                {
                    popupsMangager.facilitiesAlarm.StartAlert(scenarioNameUC, activeCard.facilitiesType, popupsMangager.Tick, popupsMangager.Back);
                });
            }

            popupsMangager.Push(delegate ()
            {
                popupsMangager.fluffScreen.Show(scenarioNameUC, activeCard, GetFirstPlayerProffession(roundNumber), date, popupsMangager.Tick, popupsMangager.Back);
            });

            popupsMangager.Push(delegate ()
            {
				popupsMangager.phaseReminderScreen.ShowCustomMessage(activeCard.title, RoundPhase.Event,
                                                                     activeCard.GetText(difficulty),
                                                                     popupsMangager.Tick, popupsMangager.Back, 
                                                                     instantScrollTop: true);
            });
        }
        else
        {
            popupsMangager.Push(delegate ()
            {
                popupsMangager.facilitiesAlarm.StartAlertAtRandomFactility(scenarioNameUC, popupsMangager.Tick, popupsMangager.Back);
            });
        }

        // The link-down action already set roundsLimit to the current round through
        // ExecuteAppAction, which is why this round closes with a win instead.
        if (activeCard == null || activeCard.entryAction.type != AppAction.Type.MCEICommunicationDown)
        {
            popupsMangager.Push(delegate ()
            {
                popupsMangager.phaseReminderScreen.ShowDefaultMessage(scenarioNameUC, RoundPhase.Morale, popupsMangager.Tick, popupsMangager.Back);
            });

            popupsMangager.Push(delegate ()
            {
                popupsMangager.phaseReminderScreen.ShowDefaultMessage(scenarioNameUC, RoundPhase.Production, popupsMangager.Tick, popupsMangager.Back);
            });
        }

        if (activeCard != null && activeCard.entryAction.type == AppAction.Type.MCEICommunicationDown)
        {
            popupsMangager.Push(delegate ()
            {
                ScenarioWin();
            });
        }
        else
        {
            popupsMangager.Push(delegate ()
            {
                PhaseActionStart();
            });
        }
    }

    /// <summary>
    /// Only threats reporting active get a screen, and each pushed delegate keeps its own
    /// notification.
    /// </summary>
    private void MessagesAddThreatNotifications()
    {
        // threat notifications
        foreach (ThreatNotification tn in LogController.instance.threatNotifications)
        {
            if (tn.isActive())
            {
                popupsMangager.Push(delegate ()
                {
                    popupsMangager.threatScreen.Show(scenarioNameUC, tn, date, popupsMangager.Tick, popupsMangager.Back);
                });
            }
        }
    }

    private void MessagesAddAdventureFollowups()
    {
        // adventure followups
        foreach (Followup f in FollowupsController.instance.followups)
        {
            if (f.info.type == FollowupInfo.Type.AdventureConsequence && f.isTirggered)
            {
                popupsMangager.Push(delegate ()
                {
                    popupsMangager.adventureConsequenceScreen.Show(scenarioNameUC, f.info, popupsMangager.Tick, popupsMangager.Back);
                });
            }
        }
    }

    /// <summary>
    /// f.info.id is the source card, and its followupID names the card whose text is shown. The
    /// card is looked up when the queue is built, not when the screen appears.
    /// </summary>
    private void MessagesAddCardsFollowups()
    {
        foreach (Followup f in FollowupsController.instance.followups)
        {
            if (f.info.type == FollowupInfo.Type.Card && f.isTirggered)
            {
                Card card = GetCardByID(GetCardByID(f.info.id).followupID);
                popupsMangager.Push(delegate ()
                {
                    popupsMangager.phaseReminderScreen.ShowCustomMessage(card.title, RoundPhase.Event,
                                                                         card.GetText(difficulty),
                                                                         popupsMangager.Tick, popupsMangager.Back,
                                                                         instantScrollTop: true);
                });
            }
        }
    }

    #endregion  Follow-ups Fluff

    #region Action Panel

    /// <summary>
    /// Stores the state, switches the screen tint, and refreshes the action panel so it reflects
    /// the new state.
    /// </summary>
    private void MCEIToggle(bool isMCEIUp)
    {
        MCEIStatus = isMCEIUp;
        if (isMCEIUp)
            ScreenTintController.instance.ResetColor();
        else
            ScreenTintController.instance.MCEIDownColor();
        actionPanel.Refresh();
    }

    /// <summary>
    /// Each roundNumber = roundNumber re-runs the property setter to redraw the counter after
    /// totals are hidden or the limit changes. Link down sets the limit to the current round and
    /// hides totals. Continue hides totals without touching the limit. Restore shows totals again.
    /// Types with no case here are ignored.
    /// </summary>
    public void ExecuteAppAction(AppAction action)
    {
        switch (action.type)
        {
            case AppAction.Type.ShowTotalRounds:
                hideTotalRounds = false;
                roundNumber = roundNumber;
                break;
            case AppAction.Type.HideTotalRounds:
                hideTotalRounds = true;
                roundNumber = roundNumber;
                break;
            case AppAction.Type.DecreaseTotalRounds:
                roundsLimit -= 1;
                roundNumber = roundNumber;
                break;
            case AppAction.Type.IncreaseTotalRounds:
                roundsLimit += 1;
                roundNumber = roundNumber;
                break;
            case AppAction.Type.MCEICommunicationDown:
                hideTotalRounds = true;
                roundsLimit = roundNumber;
                roundNumber = roundNumber;
                MCEIToggle(false);
                break;
            case AppAction.Type.MCEICommDownContinue:
                hideTotalRounds = true;
                roundNumber = roundNumber;
                MCEIToggle(false);
                break;
            case AppAction.Type.MCEICommunicationRestore:
                hideTotalRounds = false;
                roundNumber = roundNumber;
                MCEIToggle(true);
                break;
            case AppAction.Type.MakeQuestsOptional:
                QuestsController.instance.ConvertQuestsToOptional();
                break;
            case AppAction.Type.DecreaseRoundsAndMakeQuestsOptional:
                roundsLimit -= 1;
                roundNumber = roundNumber;
                QuestsController.instance.ConvertQuestsToOptional();
                break;
            case AppAction.Type.SkipMalfunctionPhase:
                skipMalfunctionPhase = true;
                break;
            case AppAction.Type.ChangeFirstPlayer:
                GiveNextPlayerFirstPlayerToken();
                break;
        }
    }

    public void RefreshActionPanel()
    {
        actionPanel.Refresh();
    }

    /// <summary>
    /// The choice screen reports the picked id to AltScenarioConfirm.
    /// </summary>
    public void AltScenarioPrompt(Card eventCard)
    {
        popupsMangager.altScenarioChoiceScreen.ShowScenarioChoice(scenarioNameUC, eventCard, scenarioName, AltScenarioConfirm);
    }

    /// <summary>
    /// Only stores the id; the swap happens at the next RoundStart.
    /// </summary>
    public void AltScenarioConfirm(int altScenarioId)
    {
        alternativeScenario = altScenarioId;
    }

    /// <summary>
    /// The id is cleared before the lookup, so an unknown scenario is dropped instead of retried
    /// each round. A found one re-runs init with the current round and the same difficulty and
    /// campaign flag.
    /// </summary>
    private void AltScenarioSwap()
    {
        if (alternativeScenario == 0)
            return;

        var a = FileStructureInterface.instance.scenarios.Find(x => x.id == this.alternativeScenario);
        alternativeScenario = 0;
        if (a != null)
            this.ScenarioInit(a, difficulty, isCampaign, roundNumber);
    }

    #endregion  Action Panel

    #region Save & Restore Methods

    /// <summary>
    /// The link state is stored as 1 for up and 2 for down.
    /// </summary>
    public GameSave.ScenarioData Save()
    {
        return new GameSave.ScenarioData
        {
            scenarioId = this.scenarioId,
            difficulty = difficulty,
            MCEIStatus = MCEIStatus ? 1 : 2
        };
    }

    /// <summary>
    /// Null leaves the fields as they were. Any stored status other than 2, including 0, reads as
    /// up.
    /// </summary>
    public void Restore(GameSave.ScenarioData data)
    {
        if (data == null)
            return;
        this.scenarioId = data.scenarioId;
        this.difficulty = data.difficulty;
        MCEIStatus = (data.MCEIStatus != 2);
    }

    /// <summary>
    /// The lists are new, so later draws don't alter the snapshot's lists, though the ScenarioCard
    /// entries in them are the same objects. Flags are stored as 0 or 1.
    /// </summary>
    public GameSave.ScenarioStateData SaveState()
    {
        return new GameSave.ScenarioStateData
        {
            restorePoint = (int)restorePoint,
            scenarioId = this.scenarioId,
            isCampaign = isCampaign ? 1 : 0,
            isTimeEvent = isTimeEvent,
            eventDeck = new List<int>(eventDeckCardIDs),
            scenarioDeck = new List<ScenarioCard>(scenarioCards),
            activeCardId = activeCardRefID,
            roundNumber = roundNumber,
            maxRoundNumber = roundsLimit,
            hideTotalRounds = hideTotalRounds ? 1 : 0,
            currentScenariodate = new MartianDate(date),
            skipMalfunctionPhase = skipMalfunctionPhase ? 1 : 0,
            hardcoreEventRound = hardcoreEventRound,
        };
    }

    /// <summary>
    /// roundsLimit and hideTotalRounds are set before roundNumber because its setter builds the
    /// counter text from them. For a single mission, a saved hardcore round below the configured
    /// minimum, such as -1, is rolled again.
    /// </summary>
    public void RestoreState(GameSave.ScenarioStateData data)
    {
        if (data == null)
            return;
        restorePoint = (RestorePoint)data.restorePoint;
        this.scenarioId = data.scenarioId;
        this.isCampaign = data.isCampaign != 0;
        this.isTimeEvent = data.isTimeEvent;
        this.eventDeckCardIDs = new List<int>(data.eventDeck);
        this.scenarioCards = new List<ScenarioCard>(data.scenarioDeck);
        this.activeCardRefID = data.activeCardId;
        this.roundsLimit = data.maxRoundNumber;
        this.hideTotalRounds = data.hideTotalRounds != 0;
        this.date = new MartianDate(data.currentScenariodate);
        this.skipMalfunctionPhase = data.skipMalfunctionPhase != 0;
        this.roundNumber = data.roundNumber;
        this.hardcoreEventRound = data.hardcoreEventRound;
        if (!isCampaign && this.hardcoreEventRound < Configuration.instance.gameplayConfig.hardcoreEventRoundNumberMin)
        {
            HardcoreEventRoundRoll();
        }
    }

    #region Auto Save

    /// <summary>
    /// Builds a fresh manager for the fixed slot, gathers the game state and writes it. It runs at
    /// each round start and each action phase.
    /// </summary>
    public void SaveCurrentGame()
    {
        GameSave.AutoFileManager manager = new GameSave.AutoFileManager();
        manager.SetFile(AUTOSAVE_CURRENT_GAME_NAME);
        manager.SaveGameState();
        manager.Write();
    }

    public bool IsCurrentGameSaved()
    {
        GameSave.AutoFileManager manager = new GameSave.AutoFileManager();
        manager.SetFile(AUTOSAVE_CURRENT_GAME_NAME);
        return manager.Exists();
    }

    public void RemoveCurrentGame()
    {
        GameSave.AutoFileManager manager = new GameSave.AutoFileManager();
        manager.SetFile(AUTOSAVE_CURRENT_GAME_NAME);
        manager.RemoveGameState();
    }

    /// <summary>
    /// Reads the slot and then applies it; ScenarioResume looks up the scenario only after this.
    /// </summary>
    public void LoadCurrentGame()
    {
        GameSave.AutoFileManager manager = new GameSave.AutoFileManager();
        manager.SetFile(AUTOSAVE_CURRENT_GAME_NAME);
        manager.Read();
        manager.RestoreGameState();
    }
	
	/// <summary>
	/// A null button is ignored; the button is shown only while an autosave exists.
	/// </summary>
	public void ActivateContinuePlayButton(Button button)
	{
        if (button == null)
            return;
        button.gameObject.SetActive(IsCurrentGameSaved());
    }

    #endregion Auto Save

    #endregion Save & Restore

    #region Static Methods

    /// <summary>
    /// Unknown values give an empty string.
    /// </summary>
    public static string DifficultyLevelName(DifficultyLevel level)
    {
        switch (level)
        {
            case DifficultyLevel.Easy:
                return I18n.instance.GetValue("EasyDiff");
            case DifficultyLevel.Medium:
                return I18n.instance.GetValue("MediumDiff");
            case DifficultyLevel.Hard:
                return I18n.instance.GetValue("HardDiff");
        }

        return "";
    }

    #endregion  Static Methods

    #region Miscellaneous

    /// <summary>
    /// True only with 13 players on a scenario whose roundNumberFor13Players is 0, the case where
    /// ScenarioInit starts at round -1.
    /// </summary>
    private bool IsRound0()
    {
        if (PlayerController.instance.Is13Players())
        {
            var s = FileStructureInterface.instance.scenarios.Find(x => x.id == this.scenarioId);
            return s != null && s.roundNumberFor13Players == 0;
        }
        return false;
    }

    /// <summary>
    /// Returns the profession of whichever player holds isFirstPlayer.
    /// </summary>
    private Player.Profession GetFirstPlayerProffession(int ronud)
    {
        return PlayerController.instance.players.Find(x => x.isFirstPlayer).profession;
    }

    /// <summary>
    /// Moves the token to the next index and wraps, so with 4 players id 3 passes to index 0. It
    /// uses p.id as the list index and writes each changed player back into the list.
    /// </summary>
    [ContextMenu("GiveNextPlayer")]
    public void GiveNextPlayerFirstPlayerToken()
    {
        Player p = PlayerController.instance.players.Find(x => x.isFirstPlayer);
        int index = (p.id + 1) % PlayerController.instance.players.Count;

        p.isFirstPlayer = false;
        PlayerController.instance.players[p.id] = p;

        p = PlayerController.instance.players[index];
        p.isFirstPlayer = true;
        PlayerController.instance.players[index] = p;
    }

    /// <summary>
    /// Produces the localized unit label, a space, the round, and "/limit" unless hidden. For
    /// example, round 4 of 12 gives the label followed by 4/12.
    /// </summary>
    private string RoundCounterTextGenerate(Scenario.RoundUnitType unit, int round, int roundLimit, bool hideTotalRounds)
    {
        var roundCountText = (unit == Scenario.RoundUnitType.Hour ? I18n.instance.GetValue("RoundUnitHour") : I18n.instance.GetValue("RoundUnitSOL"));
        roundCountText += " " + round.ToString();
        if (!hideTotalRounds)
            roundCountText += "/" + roundLimit.ToString();
        return roundCountText;
    }

    /// <summary>
    /// Starts from the configured base date and adds a random number of days, from 0 up to the
    /// configured offset.
    /// </summary>
    private void SetRandomDate()
    {
        date = new MartianDate(Configuration.instance.singlesSenariosDateConfig.year, Configuration.instance.singlesSenariosDateConfig.month, Configuration.instance.singlesSenariosDateConfig.day);
        date.AddRandomNumberOfDays(0, Configuration.instance.singlesSenariosDateConfig.randomOffsetInDays);
    }

    /// <summary>
    /// Exit stays disabled while the round's popup queue runs and is enabled for the action phase.
    /// </summary>
    private void ExitButtonToggle(bool interactable)
    {
        exitButton.interactable = interactable;
    }

    #endregion  Miscellaneous
}
