/*
 * Keeps the mission log as two index-paired lists, records for state and views for the entries
 * built under the action panel, plus a list of pending threats. AddRecord and RestoreState both
 * build entries through ShowRecord, RoundTick ages records and threats once a round, and SaveState
 * and RestoreState carry both lists to and from the save data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSave;

/// <summary>
/// Mission log: one record per processed card, shown for a number of rounds, plus the threats
/// of those cards.
/// </summary>
public class LogController : MonoBehaviour
{
    public static LogController instance;

    public List<ThreatNotification> threatNotifications = new List<ThreatNotification>();

    // records[i] is shown by views[i]
    private List<ActionLogRecordData> records = new List<ActionLogRecordData>();
    private List<LogRecord> views = new List<LogRecord>();

    private void Awake()
    {
        instance = this;
    }

    public void PrepareForScenario()
    {
        foreach (LogRecord v in views)
            Destroy(v.gameObject);
        views.Clear();
        records.Clear();
        threatNotifications.Clear();
    }

    public void AddRecord(int cardId, int lifeSpanRounds, Player.Profession firstPlayerProfession, MartianDate date)
    {
        Card card = FileStructureInterface.instance.cards.Find(x => x.id == cardId);
        // The date is copied, so later ticks of the caller's MartianDate do not move the stored
        // start date.
        ShowRecord(new ActionLogRecordData
        {
            cardId = cardId,
            numberOfRounds = lifeSpanRounds,
            numberOfRoundsLeft = lifeSpanRounds,
            isHighLighted = true,
            playerProfession = firstPlayerProfession,
            eventStartDate = new MartianDate(date)
        });
        // Turns on the log tab's badge on the action panel.
        ScenarioPlayer.instance.actionPanel.Notify(ActionPanel.Content.Log);

        // Only cards with threat text add a threat; its counter starts at the card's threatRounds.
        if (!string.IsNullOrEmpty(card.threatText))
        {
            threatNotifications.Add(new ThreatNotification
            {
                roundNumber = ScenarioPlayer.instance.roundNumber,
                cardId = cardId,
                threatText = card.threatText,
                playerProfession = firstPlayerProfession,
                eventStartDate = new MartianDate(date),
                roundsToWaitCounter = card.threatRounds
            });
        }
    }

    public void RoundTick()
    {
        // Walks backward so that RemoveAt does not shift the entries still to be visited. A record
        // added with 3 rounds shows 2, then 1, and is removed on the third tick.
        for (int i = records.Count - 1; i >= 0; i--)
        {
            records[i].numberOfRoundsLeft--;
            records[i].isHighLighted = false;
            if (records[i].numberOfRoundsLeft <= 0)
            {
                Destroy(views[i].gameObject);
                views.RemoveAt(i);
                records.RemoveAt(i);
            }
            else
            {
                // Rewrites the label with the rounds left, keeping the entry's card.
                views[i].Set(views[i].card, records[i].numberOfRoundsLeft);
            }
        }

        // a threat is active on the round its counter reaches 0 and dropped after it
        foreach (ThreatNotification tn in threatNotifications)
            tn.roundsToWaitCounter--;
        // With threatRounds 2 the counter goes to 1, then 0 (the round isActive is true), then -1,
        // when it is removed; a threat added with 0 is active at once and dropped on the next
        // tick.
        threatNotifications.RemoveAll(tn => tn.roundsToWaitCounter < 0);
    }

    public ActionLogStateData SaveState()
    {
        return new ActionLogStateData
        {
            notifications = threatNotifications.ConvertAll(tn => new ActionLogNotificationData
            {
                roundNumber = tn.roundNumber,
                cardId = tn.cardId,
                threatText = tn.threatText,
                playerProfession = tn.playerProfession,
                eventStartDate = tn.eventStartDate,
                roundsToWaitCounter = tn.roundsToWaitCounter
            }),
            records = new List<ActionLogRecordData>(records)
        };
    }

    public void RestoreState(ActionLogStateData data)
    {
        if (data == null)
            return;
        // Clears the current entries first, so restoring does not add to them.
        PrepareForScenario();
        // The saved record objects become the live ones, kept and aged from here on.
        foreach (ActionLogRecordData r in data.records)
            ShowRecord(r);
        threatNotifications = data.notifications.ConvertAll(n => new ThreatNotification
        {
            roundNumber = n.roundNumber,
            cardId = n.cardId,
            threatText = n.threatText,
            playerProfession = n.playerProfession,
            eventStartDate = n.eventStartDate,
            roundsToWaitCounter = n.roundsToWaitCounter
        });
    }

    // stores the record and builds its entry under the action panel's log
    private void ShowRecord(ActionLogRecordData record)
    {
        Card card = FileStructureInterface.instance.cards.Find(x => x.id == record.cardId);

        var go = new GameObject("LogRecord" + record.cardId);
        // False keeps local values, so the entry is placed by the log content it joins.
        go.transform.SetParent(ScenarioPlayer.instance.actionPanel.logContent.transform, false);
        var view = go.AddComponent<LogRecord>();
        view.label = go.AddComponent<Text>();

        // Cards with an alternative scenario get a child Button that calls the entry's
        // AltScenario.
        if (card.altScenarioID > 0)
        {
            var buttonObject = new GameObject("AltScenario");
            buttonObject.transform.SetParent(go.transform, false);
            buttonObject.AddComponent<Button>().onClick.AddListener(view.AltScenario);
        }

        view.Set(card, record.numberOfRoundsLeft);
        // Both lists grow together, keeping records[i] paired with views[i].
        records.Add(record);
        views.Add(view);
    }
}
