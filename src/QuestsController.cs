/*
 * Keeps the quest log as QuestStateData objects, each with one view of a title Text and a child
 * per objective holding a Text and a Toggle. AddQuest and RestoreState build views through
 * ShowQuest, every change goes through Refresh to redraw a view from the state and the loaded
 * Quest, and a user's tick goes through OnObjectiveToggle, which also unlocks the next objective
 * and saves the running game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSave;

/// <summary>
/// Quest log: the started quests with a Toggle per objective, shown under the action panel's
/// quests content. The state is kept in the save data classes.
/// </summary>
public class QuestsController : MonoBehaviour
{
    public static QuestsController instance;

    /// <summary>
    /// Title colour of a quest added with autoStart, until the next RoundTick.
    /// </summary>
    private static readonly Color highlightColor = new Color(1f, 0.8f, 0.2f);

    private List<QuestStateData> quests = new List<QuestStateData>();
    /// <summary>
    /// Keyed by quest id; Refresh finds a view here, so a quest is stored before Refresh is called.
    /// </summary>
    private Dictionary<int, GameObject> questViews = new Dictionary<int, GameObject>();

    private void Awake()
    {
        instance = this;
    }

    public void PrepareForScenario()
    {
        foreach (GameObject go in questViews.Values)
            Destroy(go);
        questViews.Clear();
        quests.Clear();
    }

    public void AddQuest(int questId, bool autoStart)
    {
        // A quest already in the log is ignored, keeping one view per id.
        if (quests.Exists(x => x.questId == questId))
            return;
        Quest quest = FindQuest(questId);
        // An id with no loaded quest adds nothing.
        if (quest == null)
            return;

        ShowQuest(new QuestStateData
        {
            questId = questId,
            isHighlighted = autoStart,
            objectives = quest.objectives.ConvertAll(o => new QuestObjectiveStateData
            {
                objectiveId = o.id,
                isOptional = o.optional,
                isLocked = o.locked
            })
        });

        // Only an auto-started quest turns on the quests tab's badge.
        if (autoStart)
            ScenarioPlayer.instance.actionPanel.Notify(ActionPanel.Content.Quests);
    }

    public void RoundTick()
    {
        foreach (QuestStateData q in quests)
        {
            q.isHighlighted = false;
            Refresh(q);
        }
    }

    public void ConvertQuestsToOptional()
    {
        foreach (QuestStateData q in quests)
        {
            // After this every objective is optional, so AreMandatoryQuestsDone gives true.
            foreach (QuestObjectiveStateData o in q.objectives)
                o.isOptional = true;
            Refresh(q);
        }
    }

    public bool AreMandatoryQuestsDone()
    {
        // True for an empty log, and a quest with no objectives counts as done.
        return quests.TrueForAll(q => q.objectives.TrueForAll(o => o.isOptional || o.isCompleted));
    }

    public QuestLogStateData SaveState()
    {
        return new QuestLogStateData
        {
            logState = ScenarioPlayer.instance.actionPanel.GetNotificationStatus(ActionPanel.Content.Quests) ? 1 : 0,
            quests = new List<QuestStateData>(quests)
        };
    }

    public void RestoreState(QuestLogStateData data)
    {
        if (data == null)
            return;
        PrepareForScenario();
        foreach (QuestStateData q in data.quests)
            ShowQuest(q);
        if (data.logState == 1)
            ScenarioPlayer.instance.actionPanel.Notify(ActionPanel.Content.Quests);
    }

    // stores the quest and builds its entry: a title Text and a Toggle + Text per objective
    private void ShowQuest(QuestStateData q)
    {
        var go = new GameObject("Quest" + q.questId);
        go.transform.SetParent(ScenarioPlayer.instance.actionPanel.questsContent.transform, false);
        go.AddComponent<Text>();

        foreach (QuestObjectiveStateData o in q.objectives)
        {
            // This name is how Refresh finds the objective, for example quest 5, objective 2 gives
            // "Objective5_2"; both places must build it the same way.
            var objective = new GameObject("Objective" + q.questId + "_" + o.objectiveId);
            objective.transform.SetParent(go.transform, false);
            objective.AddComponent<Text>();
            var toggle = objective.AddComponent<Toggle>();
            // set before the listener is added, so restoring does not unlock anything
            toggle.isOn = o.isCompleted;
            QuestObjectiveStateData objectiveState = o;
            // Each listener is bound to its own objective's state object.
            toggle.onValueChanged.AddListener(isOn => OnObjectiveToggle(q, objectiveState, isOn));
        }

        quests.Add(q);
        questViews[q.questId] = go;
        Refresh(q);
    }

    private void OnObjectiveToggle(QuestStateData q, QuestObjectiveStateData o, bool isOn)
    {
        o.isCompleted = isOn;
        if (isOn)
        {
            // unlock the next locked objective
            QuestObjectiveStateData next = q.objectives.Find(x => x.isLocked && q.objectives.IndexOf(x) > q.objectives.IndexOf(o));
            if (next != null)
                next.isLocked = false;
        }
        Refresh(q);
        // a tick is kept in the autosave of the mission in play
        if (ScenarioPlayer.instance.IsCurrentGameSaved())
            ScenarioPlayer.instance.SaveCurrentGame();
    }

    private void Refresh(QuestStateData q)
    {
        Quest quest = FindQuest(q.questId);
        Transform view = questViews[q.questId].transform;
        Text title = view.GetComponent<Text>();
        title.text = quest.title;
        title.color = q.isHighlighted ? highlightColor : Color.white;

        foreach (QuestObjectiveStateData o in q.objectives)
        {
            Transform objective = view.Find("Objective" + q.questId + "_" + o.objectiveId);
            QuestObjective data = quest.objectives.Find(x => x.id == o.objectiveId);
            // An objective missing from the loaded quest shows empty text, with the optional mark
            // still added.
            string text = data != null ? data.text : "";
            if (o.isOptional)
                text += " (" + I18n.instance.GetValue("Optional") + ")";
            objective.GetComponent<Text>().text = text;
            // Locked toggles cannot be clicked, so only unlocked objectives reach
            // OnObjectiveToggle.
            objective.GetComponent<Toggle>().interactable = !o.isLocked;
        }
    }

    private Quest FindQuest(int questId)
    {
        return FileStructureInterface.instance.quests.Find(x => x.id == questId);
    }
}
