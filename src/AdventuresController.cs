/*
 * Keeps the scenario's adventure tags and the ids already drawn, and filters the loaded adventures
 * by type, discard and tags before picking one at random for the prompt. Accepting it queues a
 * consequence follow-up and an optional quest. PrepareForScenario resets both lists, and SaveState
 * and RestoreState copy them for the save. Each draw and each apply autosaves when the current
 * game is saved.
 */
using System.Collections.Generic;
using UnityEngine;
using GameSave;

/// <summary>
/// Draws adventures of one type whose tags fit the scenario; a drawn adventure is discarded.
/// </summary>
public class AdventuresController : MonoBehaviour
{
    public static AdventuresController instance;

    public MessageScreen adventurePrompt;

    private List<string> tags = new List<string>();
    private List<int> discards = new List<int>();

    private void Awake()
    {
        instance = this;
    }

    public void PrepareForScenario(List<string> adventureTags)
    {
        // The caller's list is copied, so later changes to it do not alter the filter; null gives
        // an empty tag list.
        tags = adventureTags != null ? new List<string>(adventureTags) : new List<string>();
        discards.Clear();
    }

    // called by the adventure buttons with (int)Adventure.Type
    public void DrawAdventure(int type)
    {
        var adventureType = (Adventure.Type)type;
        List<Adventure> candidates = FileStructureInterface.instance.adventures.FindAll(
            a => a.type == adventureType && !discards.Contains(a.id) && TagsFit(a));

        // With no candidate left, the prompt shows the no-adventures message and the reject button
        // is hidden.
        if (candidates.Count == 0)
        {
            adventurePrompt.Show(I18n.instance.GetValue(adventureType.ToString()), I18n.instance.GetValue("NoAdventuresLeft"));
            adventurePrompt.rejectButton.gameObject.SetActive(false);
            return;
        }

        // Random.Range with int arguments excludes the maximum, so the index runs from 0 to Count
        // - 1.
        Adventure adventure = candidates[Random.Range(0, candidates.Count)];
        // The adventure is discarded when drawn, before the player answers, so a rejected
        // adventure is not drawn again until PrepareForScenario or RestoreState replaces the list.
        discards.Add(adventure.id);
        SaveIfInPlay();

        adventurePrompt.Show(adventure.title, adventure.ToStringAdventure(), delegate () { Apply(adventure); });
        // Reject, shown only for a drawn adventure with a decision, closes the prompt without applying it.
        adventurePrompt.rejectButton.gameObject.SetActive(adventure.decision);
    }

    private bool TagsFit(Adventure a)
    {
        if (a.tags == null)
            return true;
        // Counts the adventure's non-empty tags that the scenario also has; e.g. adventure tags
        // [A, B] with scenario tags [A, C] give 1.
        int matching = a.tags.FindAll(t => !string.IsNullOrEmpty(t) && tags.Contains(t)).Count;
        return matching == a.GetTagsCount();
    }

    private void Apply(Adventure adventure)
    {
        // A follow-up is queued only when the adventure has a consequence title or rule, and it
        // records the first player's profession and the scenario date.
        if (!string.IsNullOrEmpty(adventure.consequenceTitle) || !string.IsNullOrEmpty(adventure.consequenceRule))
        {
            Player.Profession profession = PlayerController.instance.players.Find(x => x.isFirstPlayer).profession;
            FollowupsController.instance.AddFollowup(new FollowupInfo(FollowupInfo.Type.AdventureConsequence, adventure.id, profession, ScenarioPlayer.instance.date));
        }

        // A quest id of 0 or below means no follow-up quest.
        if (adventure.followupQuestID > 0)
            QuestsController.instance.AddQuest(adventure.followupQuestID, autoStart: true);
        SaveIfInPlay();
    }

    // the discard and the consequence are kept in the autosave of the mission in play
    private void SaveIfInPlay()
    {
        if (ScenarioPlayer.instance.IsCurrentGameSaved())
            ScenarioPlayer.instance.SaveCurrentGame();
    }

    public AdventureStateData SaveState()
    {
        // Both lists are copied, so later draws do not change the returned state.
        return new AdventureStateData { discards = new List<int>(discards), tags = new List<string>(tags) };
    }

    public void RestoreState(AdventureStateData data)
    {
        if (data == null)
            return;
        // Copies are stored, so later draws do not alter the save data passed in.
        discards = new List<int>(data.discards);
        tags = new List<string>(data.tags);
    }
}
