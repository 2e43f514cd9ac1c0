/*
 * Holds the mission screen's popups and a queue of actions that show them. Push adds actions at
 * the end, Tick runs the next one and Back runs the one before the current again, both moving one
 * index; Reset empties the queue. Hide deactivates every popup below this object, also ones
 * already inactive, then this object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popup layer of the mission screen and its queue: pushed actions run one by one, Tick runs
/// the next one and Back runs the previous one again.
/// </summary>
public class PopupsManager : MonoBehaviour
{
    public MessageScreen timeMissionSuccesMessage;
    public MessageScreen missionSuccessMessage;
    public MessageScreen questMessage;
    public MessageScreen quitConfirm;
    public MessageScreen outroDecisionMessage;
    public MessageScreen systemCheckMessage;
    public MessageScreen hintMessage;
    public IntroOutroScreen introOutroScreen;
    public RoundIntroScreen roundIntroMessage;
    public DeadPlayerSelectionScreen deadPlayerSelectionScreen;
    public MissionFailureScreen timeMissionFailureMessage;
    public MissionFailureScreen missionFailureMessage;
    public PhaseReminderScreen phaseReminderScreen;
    public PhaseReminderScreen cleanUpScreen;
    public FacilitiesAlarm facilitiesAlarm;
    public FluffScreen fluffScreen;
    public ThreatScreen threatScreen;
    public AdventureConsequenceScreen adventureConsequenceScreen;
    public AltScenarioChoiceScreen altScenarioChoiceScreen;

    private List<Action> popups = new List<Action>();
    /// <summary>
    /// -1 means nothing has run yet, so the first Tick runs the first action.
    /// </summary>
    private int index = -1;

    public void Push(Action popup)
    {
        popups.Add(popup);
    }

    public void Tick()
    {
        // With three actions, Tick, Tick, Back runs the first, second, then first again; Tick past
        // the last action and Back at the first do nothing, and a later Push lets Tick go on.
        if (index + 1 < popups.Count)
        {
            index++;
            popups[index]();
        }
    }

    public void Back()
    {
        if (index - 1 >= 0)
        {
            index--;
            popups[index]();
        }
    }

    public void Reset()
    {
        popups.Clear();
        index = -1;
    }

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        // True includes inactive children, so popups that were already hidden are reached too.
        foreach (MessageScreen popup in GetComponentsInChildren<MessageScreen>(true))
            popup.gameObject.SetActive(false);
        foreach (DeadPlayerSelectionScreen popup in GetComponentsInChildren<DeadPlayerSelectionScreen>(true))
            popup.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
