/*
 * Switches a panel between a mission log view and a quest log view, keeping the caption, scroll
 * target, toggles and per-view notification icons in step. Show, the toggle listeners and
 * Refresh's follow-up in Update all work through activePanel, which PanelSwitch sets while
 * enabling only the chosen content and clearing its icon. Refresh hides both contents and leaves
 * re-enabling the active one to the next Update through isRefreshNeeded. Update also shows the
 * empty-log text whenever the log view holds no LogRecord child. The toggle listeners exist only
 * between Start and OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Action Panel that displays mission log and quest log
/// </summary>
public class ActionPanel : MonoBehaviour
{
    public GameObject logContent;
    public GameObject questsContent;
    public ScrollRect contentScrollView;
    public Toggle toggleQuests;
    public NotificationIcon notifyQuests;
    public Toggle toggleLog;
    public NotificationIcon notifyLog;
    public Text panelCaption;
    public Text emptyMissionLogText;

    /// <summary>
    /// Starts on the log view; Show() with no argument reopens whichever view was last switched to.
    /// </summary>
    private Content activePanel = Content.Log;
    /// <summary>
    /// Set by Refresh and consumed once by Update; PanelSwitch clears it because it already enables
    /// the chosen content itself.
    /// </summary>
    private bool isRefreshNeeded;


    public void Show()
    {
        Show(activePanel);
        NotificationsFlush(); // hide notifications
    }

    public void Show(Content panel)
    {
        gameObject.SetActive(true);
        // Switching before setting the toggle means that if setting isOn fires a toggle listener,
        // its PanelSwitch call repeats the same view rather than a different one.
        PanelSwitch(panel);
        switch (panel) {
            case Content.Log:    // missions log
                if (toggleLog != null) toggleLog.isOn = true;
                break;
            case Content.Quests: // started quests
                if (toggleQuests != null) toggleQuests.isOn = true;
                break;
        }
    }

    public void Refresh()
    {
        logContent   .SetActive(false);
        questsContent.SetActive(false);
        // Both contents stay hidden until the next Update re-enables only the active one.
        isRefreshNeeded = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool GetNotificationStatus(Content panel)
    {
        switch (panel)
        {
            case Content.Log:    return notifyLog.isOn;
            case Content.Quests: return notifyQuests.isOn;
            default:             return false;
        }
    }

    public void Notify(Content panel)
    {
        // A change to the view already on screen raises no icon, since it is being looked at.
        if (activePanel != panel)
        {
            switch (panel)
            {
                case Content.Log:    notifyLog   .Show(); break;
                case Content.Quests: notifyQuests.Show(); break;
            }
        }
    }

    public void NotifyTurnOff(Content panel)
    {
        switch (panel)
        {
            case Content.Log:    notifyLog   .Hide(); break;
            case Content.Quests: notifyQuests.Hide(); break;
        }
    }

    public void NotificationsFlush()
    {
        notifyQuests.Hide();
        notifyLog.Hide();
    }

    private void PanelSwitch(Content contentToDisplay)
    {
        activePanel = contentToDisplay;
        isRefreshNeeded = false; // no need to refresh, activating active panel
        // inactivate all
        logContent   .SetActive(false);
        questsContent.SetActive(false);

        switch (contentToDisplay)
        {
            case Content.Log:    // missions log
                panelCaption.text = I18n.instance.GetValue("MissionLog").ToUpperInvariant();
                logContent.SetActive(true);
                // The scroll view is pointed at the visible content so scrolling moves it and not
                // the hidden one.
                contentScrollView.content = logContent.GetComponent<RectTransform>();
                break;

            case Content.Quests: // started quests
                panelCaption.text = I18n.instance.GetValue("QuestLog").ToUpperInvariant();
                questsContent.SetActive(true);
                contentScrollView.content = questsContent.GetComponent<RectTransform>();
                break;
        }
        // Opening a view counts as seeing its news, so its icon is cleared.
        NotifyTurnOff(contentToDisplay);
    }

    private void RefreshNotifications()
    {
        if (notifyQuests.isOn && !notifyQuests.gameObject.activeInHierarchy) notifyQuests.Show();
        if (notifyLog   .isOn && !notifyLog   .gameObject.activeInHierarchy) notifyLog   .Show();
    }

    #region Unity message handling
    private void onToggleLog(bool isOn)
    {
        // Only a toggle turning on switches views; a false value is ignored.
        if (isOn) PanelSwitch(Content.Log);
    }

    private void onToggleQuests(bool isOn)
    {
        if (isOn) PanelSwitch(Content.Quests);
    }

    private void Start()
    {
        isRefreshNeeded = false;
        if (toggleLog   != null) toggleLog   .onValueChanged.AddListener(onToggleLog);
        if (toggleQuests!= null) toggleQuests.onValueChanged.AddListener(onToggleQuests);
    }
    private void OnDestroy()
    {
        if (toggleLog   != null) toggleLog.   onValueChanged.RemoveListener(onToggleLog);
        if (toggleQuests!= null) toggleQuests.onValueChanged.RemoveListener(onToggleQuests);
    }

    private void Update()
    {
        if (isRefreshNeeded)
        {
            isRefreshNeeded = false; // do refresh once
            switch (activePanel)
            {
                case Content.Log:    logContent   .SetActive(true); break;
                case Content.Quests: questsContent.SetActive(true); break;
            }
        }

        // GetComponentInChildren yields null when the log holds no LogRecord, and the Unity object
        // comparison with false turns that into true, so the empty-log text shows. On the quest
        // view it is always hidden.
        if (activePanel == Content.Log)
            EmptyMissionLogToggle(logContent.GetComponentInChildren<LogRecord>() == false);
        else
            EmptyMissionLogToggle(false);
    }

    private void EmptyMissionLogToggle(bool isVisible)
    {
        // SetActive is called only when the visibility differs, so this per-frame check does
        // nothing once settled.
        if (emptyMissionLogText.gameObject.activeInHierarchy != isVisible)
            emptyMissionLogText.gameObject.SetActive(isVisible);
    }
    #endregion

    #region Nested type: Content
    public enum Content {
        Log,
        Quests
    }
    #endregion
}
