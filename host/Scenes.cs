/*
 * Builds the main scene: the singletons, a UI canvas with five screens and an overlay, the board
 * through BuildBoard, and the mission screen with its popups through BuildMission. The scenario
 * and campaign lists are read from XML resources to decide which mission and campaign buttons
 * exist and which scenario has no board setup. The helpers Go, Add, Label, Btn, Tgl and Popup make
 * each object a named child of its parent, so object names are also the handles that App's
 * commands search for. An editor action is run on the board controller before the root is
 * activated, and the first screen is shown only after activation.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Lean.Touch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Scene 1 (main), built in code as the engine would load it from the scene file: every object is
/// made under an inactive root, its fields are set, then the root is activated. Buttons call the
/// scripts' public methods as the scene's persistent listeners would.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// App.Start waits for this to become non-null, and every App command searches beneath it.
    /// </summary>
    public static GameObject root;
    public static GameObject board;
    /// <summary>
    /// Set by BuildBoard; App uses it to turn piece positions into screen points.
    /// </summary>
    public static Camera boardCamera;

    public static void BuildMain()
    {
        // Assigned first, before anything else is built under it.
        root = new GameObject("Main");
        root.SetActive(false);
        Transform r = root.transform;

        // Singletons; I18n first, since AppSettings (AppController's Awake) reads it.
        Go("I18n", r).AddComponent<I18n>();
        Go("I18nVersions", r).AddComponent<I18nVersions>();
        Go("LeanTouch", r).AddComponent<LeanTouch>();
        AppController app = Go("AppController", r).AddComponent<AppController>();
        // Its element lists are filled in with the Options screen below, before the root is
        // activated.
        ApplicationPlatformSpecyfics platform = Go("PlatformSpecifics", r).AddComponent<ApplicationPlatformSpecyfics>();
        platform.musicCreditsURL = "https://example.org/music-credits";
        Go("Configuration", r).AddComponent<Configuration>();
        Go("FileStructureInterface", r).AddComponent<FileStructureInterface>();
        PlayerController players = Go("PlayerController", r).AddComponent<PlayerController>();
        CampaignController campaigns = Go("CampaignController", r).AddComponent<CampaignController>();
        Go("CampaignStats", r).AddComponent<CampaignStats>();
        Go("QuestsController", r).AddComponent<QuestsController>();
        Go("LogController", r).AddComponent<LogController>();
        Go("FollowupsController", r).AddComponent<FollowupsController>();
        AdventuresController adventures = Go("AdventuresController", r).AddComponent<AdventuresController>();
        Go("GlobalAudio", r).AddComponent<GlobalAudio>();
        ScreenTintController tint = Go("ScreenTint", r).AddComponent<ScreenTintController>();
        Go("DeviceChange", r).AddComponent<DeviceChange>();

        // The UI canvas (BoardSetupController.mainSceneCanvas) and its screens.
        GameObject ui = Go("UI", r);
        Transform u = ui.transform;
        // The tint image is the first child of the UI: fully clear normally, and a quarter-opaque
        // red for its other state.
        tint.tint = Add<Image>("Tint", u);
        tint.normalColor = Color.clear;
        tint.mceiDownColor = new Color(1f, 0f, 0f, 0.25f);
        UIScreen mainMenu = NewScreen("MainMenu", u);
        UIScreen loadGame = NewScreen("LoadGame", u);
        UIScreen options = NewScreen("Options", u);
        UIScreen difficultyScreen = NewScreen("Difficulty", u);
        UIScreen mission = NewScreen("Mission", u);
        // The difficulty and mission logic sit on the same objects as their screens.
        DifficultyChoiceScreen difficulty = difficultyScreen.gameObject.AddComponent<DifficultyChoiceScreen>();
        ScenarioPlayer sp = mission.gameObject.AddComponent<ScenarioPlayer>();
        Transform overlay = Go("Overlay", u).transform;
        // The campaign-won popup lives in the overlay and has only an accept button.
        campaigns.campaignWonMessage = Popup<MessageScreen>("CampaignWon", overlay, false);

        // Single missions are the scenarios outside every campaign; the last of them has no board setup.
        List<Scenario> scenarios = Data<Scenario>("Data/Scenarios");
        List<Campaign> campaignList = Data<Campaign>("Data/Campaigns");
        List<int> inCampaign = new List<int>();
        foreach (Campaign c in campaignList)
            inCampaign.AddRange(c.scenarioIDs);
        List<Scenario> singles = scenarios.FindAll(x => !inCampaign.Contains(x.id));
        // With scenarios A, B, C and D, where B and C belong to a campaign, the singles are A and
        // D and only D gets no setup. With no singles, noSetup is null.
        BoardSetupController bsc = BuildBoard(r, ui, scenarios.ConvertAll(x => x.code), singles.Count > 0 ? singles[singles.Count - 1].code : null);

        // Main menu
        Transform m = mainMenu.transform;
        Label("MainMenuTitle", m, "MainMenuTitle");
        for (int i = 0; i < 4; i++)
            players.playerToggles.Add(Tgl("Player_" + (Player.Profession)i, m, players.OnPlayerToggle));
        foreach (Scenario s in singles)
        {
            // The id is copied, and the scenario is looked up at click time in the list
            // FileStructureInterface holds, not in the list read here.
            int id = s.id;
            Btn("Mission_" + s.code, m, () =>
            {
                difficulty.Setup(FileStructureInterface.instance.scenarios.Find(x => x.id == id));
                ScreensManager.ShowScreen(difficultyScreen);
            });
            Label("Mission_" + s.code + "Title", m).text = s.title;
        }
        foreach (Campaign c in campaignList)
        {
            int id = c.id;
            Btn("Campaign_" + c.id, m, () =>
            {
                difficulty.Setup(FileStructureInterface.instance.campaigns.Find(x => x.id == id));
                ScreensManager.ShowScreen(difficultyScreen);
            });
            Label("Campaign_" + c.id + "Title", m).text = c.title;
        }
        Button continueButton = Btn("Continue", m, sp.ScenarioResume);
        // Each time the menu is shown, the ScenarioPlayer is handed the Continue button again.
        mainMenu.onShow.AddListener(() => sp.ActivateContinuePlayButton(continueButton));
        Btn("ContinueCampaign", m, campaigns.ScenarioStart);
        Btn("OpenLoad", m, () => ScreensManager.ShowScreen(loadGame));
        Btn("Options", m, () => ScreensManager.ShowScreen(options));
        Btn("Quit", m, app.QuitApp);
        Text version = Label("Version", m);
        version.gameObject.AddComponent<ApplicationVersion>().versionLabel = version;

        // Load game
        Transform l = loadGame.transform;
        Label("LoadTitle", l, "LoadTitle");
        InputField loadName = Add<InputField>("LoadName", l);
        // The field is read at click time, so the text typed last is the one loaded.
        Btn("Load", l, () => bsc.ShowLoad(loadName.text));
        Btn("LoadBack", l, () => ScreensManager.ShowScreen(mainMenu));
        GameObject spinner = Go("LoadingSpinner", l);
        spinner.AddComponent<Image>();
        spinner.AddComponent<RotateUI>().rotateAngle = 90f;

        // Options
        Transform o = options.transform;
        OptionsController oc = options.gameObject.AddComponent<OptionsController>();
        // The options are refreshed every time the screen is shown.
        options.onShow.AddListener(oc.Refresh);
        Label("OptionsTitle", o, "OptionsTitle");
        Label("SoundLabel", o, "SoundLabel");
        oc.soundToggle = Tgl("Sound", o, app.SoundToggle);
        GameObject orientation = Go("Orientation", o);
        oc.orientationSelector = orientation.AddComponent<ScreenOrientationSelector>();
        Label("OrientationCaption", orientation.transform, "OrientationCaption");
        oc.orientationSelector.label = Label("OrientationLabel", orientation.transform);
        Btn("OrientationPrev", orientation.transform, oc.orientationSelector.Previous);
        Btn("OrientationNext", orientation.transform, oc.orientationSelector.Next);
        // Each platform list holds a single note label.
        platform.mobileElements = new List<GameObject> { Label("HandheldNote", o, "HandheldNote").gameObject };
        platform.desktopElements = new List<GameObject> { Label("DesktopNote", o, "DesktopNote").gameObject };
        GameObject language = Go("Language", o);
        LanguageSelector languageSelector = language.AddComponent<LanguageSelector>();
        Label("LanguageCaption", language.transform, "LanguageCaption");
        Label("LanguageName", language.transform, "LanguageName");
        // Listeners run in the order they were added: the language changes first, then the
        // orientation selector refreshes.
        Btn("LanguagePrev", language.transform, languageSelector.Previous).onClick.AddListener(oc.orientationSelector.Refresh);
        Btn("LanguageNext", language.transform, languageSelector.Next).onClick.AddListener(oc.orientationSelector.Refresh);
        Btn("MusicCredits", o, oc.MusicCreditsOpenURL);
        Btn("OptionsBack", o, () => ScreensManager.ShowScreen(mainMenu));

        // Difficulty
        Transform d = difficultyScreen.transform;
        Label("DifficultyCaption", d, "DifficultyCaption");
        difficulty.titleText = Label("DifficultyTitle", d);
        // The three buttons pass 0, 1 and 2.
        Btn("Easy", d, () => difficulty.ChooseDifficulty(0));
        Btn("Medium", d, () => difficulty.ChooseDifficulty(1));
        Btn("Hard", d, () => difficulty.ChooseDifficulty(2));
        Btn("DifficultyBack", d, () => ScreensManager.ShowScreen(mainMenu));

        BuildMission(sp, mainMenu, loadGame, adventures);

        // Runs while the root is still inactive, before any component under it has woken.
        EditorActions.RunContextMenu(bsc, "Populate saveId");
        root.SetActive(true);
        // The scene opens on the main menu, the other screens hidden.
        ScreensManager.ShowScreen(mainMenu);
    }

    static void BuildMission(ScenarioPlayer sp, UIScreen mainMenu, UIScreen loadGame, AdventuresController adventures)
    {
        Transform m = sp.transform;
        // These two screens are handed to the ScenarioPlayer as its fallback screens.
        sp.defaultFallbackScreen = mainMenu;
        sp.loadingFallbackScreen = loadGame;
        sp.title = Label("MissionTitle", m);
        // The copy label gets its text from the mission title.
        Label("MissionTitleCopy", m).gameObject.AddComponent<TextCopy>().copyFrom = sp.title;
        Label("RoundCaption", m, "RoundCaption");
        sp.numberOfRoundsText = Label("RoundCounter", m);
        sp.roundTypeText = Label("RoundUnit", m);
        sp.exitButton = Btn("QuitMission", m, sp.ScenarioQuit);
        Btn("NextRound", m, sp.GoNextRound);
        Btn("Hint", m, sp.HintDisplay);
        Btn("TimeEvent", m, sp.SetTimeEvent);
        sp.deathButton = Btn("Death", m, sp.DeathStart).gameObject;
        for (int i = 0; i < 4; i++)
        {
            // The loop variable is copied, because a lambda capturing i would see its final value,
            // 4.
            int type = i;
            Btn("Adventure_" + (Adventure.Type)i, m, () => adventures.DrawAdventure(type));
        }

        // Action panel: mission log and quest log tabs.
        ActionPanel ap = Go("ActionPanel", m).AddComponent<ActionPanel>();
        sp.actionPanel = ap;
        ToggleGroup tabs = ap.gameObject.AddComponent<ToggleGroup>();
        Transform a = ap.transform;
        // With switch-off disallowed and the log tab on, exactly one tab is always selected.
        tabs.allowSwitchOff = false;
        ap.toggleLog = Tgl("ToggleLog", a, null);
        ap.toggleQuests = Tgl("ToggleQuests", a, null);
        ap.toggleLog.group = tabs;
        ap.toggleQuests.group = tabs;
        ap.toggleLog.isOn = true;
        // The badges are a "!" label, so `show` lists them while they are up.
        ap.notifyLog = Label("NotifyLog", a).gameObject.AddComponent<NotificationIcon>();
        ap.notifyQuests = Label("NotifyQuests", a).gameObject.AddComponent<NotificationIcon>();
        // One statement sets both badge texts.
        ap.notifyLog.GetComponent<Text>().text = ap.notifyQuests.GetComponent<Text>().text = "!";
        // Both badges start hidden.
        ap.notifyLog.gameObject.SetActive(false);
        ap.notifyQuests.gameObject.SetActive(false);
        ap.panelCaption = Label("PanelCaption", a);
        ap.contentScrollView = Add<ScrollRect>("PanelScroll", a);
        // Both content holders sit under the scroll view.
        ap.logContent = Add<RectTransform>("LogContent", ap.contentScrollView.transform).gameObject;
        ap.questsContent = Add<RectTransform>("QuestsContent", ap.contentScrollView.transform).gameObject;
        ap.emptyMissionLogText = Label("EmptyMissionLog", a, "EmptyMissionLog");

        // The popup layer, hidden until a mission starts.
        PopupsManager pm = Go("Popups", m).AddComponent<PopupsManager>();
        Transform p = pm.transform;
        pm.gameObject.SetActive(false);
        sp.popupsMangager = pm;
        pm.timeMissionSuccesMessage = Popup<MessageScreen>("TimeSuccess", p, false);
        pm.missionSuccessMessage = Popup<MessageScreen>("Success", p, false);
        // ScenarioWin shows both with empty texts, so they keep the scene's own message.
        pm.timeMissionSuccesMessage.messageText.gameObject.AddComponent<I18nLabel>().key = "TimeMissionSuccess";
        pm.missionSuccessMessage.messageText.gameObject.AddComponent<I18nLabel>().key = "MissionSuccess";
        sp.shareLabel = Go("Share", pm.missionSuccessMessage.transform).AddComponent<WinShareController>();
        sp.shareLabel.label = Label("ShareLabel", sp.shareLabel.transform);
        pm.questMessage = Popup<MessageScreen>("QuestMessage", p, false);
        pm.quitConfirm = Popup<MessageScreen>("QuitConfirm", p, true);
        pm.outroDecisionMessage = Popup<MessageScreen>("OutroDecision", p, true);
        pm.systemCheckMessage = Popup<MessageScreen>("SystemCheck", p, true);
        pm.hintMessage = Popup<MessageScreen>("HintMessage", p, false);
        pm.introOutroScreen = Popup<IntroOutroScreen>("IntroOutro", p, false);
        pm.roundIntroMessage = Popup<RoundIntroScreen>("RoundIntro", p, false);
        pm.missionFailureMessage = Popup<MissionFailureScreen>("Failure", p, true);
        // Restart buttons are added after Popup, on top of the popup's own accept and reject
        // buttons.
        pm.missionFailureMessage.restartButton = Btn("FailureRestart", pm.missionFailureMessage.transform, pm.missionFailureMessage.Restart);
        pm.timeMissionFailureMessage = Popup<MissionFailureScreen>("TimeFailure", p, true);
        pm.timeMissionFailureMessage.restartButton = Btn("TimeFailureRestart", pm.timeMissionFailureMessage.transform, pm.timeMissionFailureMessage.Restart);
        pm.phaseReminderScreen = Popup<PhaseReminderScreen>("Phase", p, true);
        pm.cleanUpScreen = Popup<PhaseReminderScreen>("CleanUp", p, true);
        pm.facilitiesAlarm = Popup<FacilitiesAlarm>("Facilities", p, true);
        pm.fluffScreen = Popup<FluffScreen>("Fluff", p, true);
        pm.threatScreen = Popup<ThreatScreen>("Threat", p, true);
        pm.adventureConsequenceScreen = Popup<AdventureConsequenceScreen>("Consequence", p, true);
        pm.altScenarioChoiceScreen = Popup<AltScenarioChoiceScreen>("AltChoice", p, true);
        adventures.adventurePrompt = Popup<MessageScreen>("AdventurePrompt", p, true);

        GameObject dead = Go("DeadPlayer", p);
        dead.SetActive(false);
        // The component is added to an object that is already inactive.
        DeadPlayerSelectionScreen deadScreen = dead.AddComponent<DeadPlayerSelectionScreen>();
        pm.deadPlayerSelectionScreen = deadScreen;
        Label("DeadPlayerTitle", dead.transform, "DeadPlayerTitle");
        deadScreen.playerButtons = new List<Button>();
        for (int i = 0; i < 4; i++)
        {
            int profession = i;
            // The profession is copied from the loop variable for the same reason as the adventure
            // type above.
            deadScreen.playerButtons.Add(Btn("Dead_" + (Player.Profession)i, dead.transform, () => deadScreen.Choose(profession)));
        }
        Btn("DeadCancel", dead.transform, deadScreen.Cancel);

        GameObject reward = Go("Reward", p);
        reward.SetActive(false);
        sp.missionReward = reward.AddComponent<MissionReward>();
        Label("RewardTitle", reward.transform, "RewardTitle");
        sp.missionReward.messageText = Label("RewardText", reward.transform);
        sp.missionReward.acceptButton = Btn("RewardClose", reward.transform, sp.missionReward.Accept);

        GameObject summary = Go("Summary", p);
        summary.SetActive(false);
        sp.campaignMissionSummary = summary.AddComponent<CampaignMissionSummary>();
        Label("SummaryTitle", summary.transform, "SummaryTitle");
        sp.campaignMissionSummary.messageText = Label("SummaryStats", summary.transform);
        sp.campaignMissionSummary.acceptButton = Btn("SummaryContinue", summary.transform, sp.campaignMissionSummary.Accept);
        // The summary gets a save button as well as its accept button.
        Btn("SummarySave", summary.transform, sp.campaignMissionSummary.Save);
    }

    /// <summary>A popup: title and message texts, accept (and reject) buttons named after it.</summary>
    static T Popup<T>(string name, Transform parent, bool reject) where T : MessageScreen
    {
        // Each popup starts inactive. For "Success", its children are SuccessTitle,
        // SuccessMessage, SuccessScroll and SuccessAccept, plus SuccessReject when reject is true.
        GameObject go = Go(name, parent);
        go.SetActive(false);
        T popup = go.AddComponent<T>();
        popup.titleText = Label(name + "Title", go.transform);
        popup.messageText = Label(name + "Message", go.transform);
        popup.scrollbar = Add<Scrollbar>(name + "Scroll", go.transform);
        popup.acceptButton = Btn(name + "Accept", go.transform, popup.Accept);
        if (reject)
            popup.rejectButton = Btn(name + "Reject", go.transform, popup.Reject);
        return popup;
    }

    static List<T> Data<T>(string path)
    {
        // Loads a text asset from Resources and reads it as an XML-serialized list of T.
        TextAsset asset = Resources.Load<TextAsset>(path);
        return (List<T>)new XmlSerializer(typeof(List<T>)).Deserialize(new StringReader(asset.text));
    }

    static GameObject Go(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the new object's local transform, so it starts at its parent's
        // origin.
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    static UIScreen NewScreen(string name, Transform parent)
    {
        return Add<UIScreen>(name, parent);
    }

    /// <summary>A Text; with a key it gets an I18nLabel that fills it from the language files.</summary>
    static Text Label(string name, Transform parent, string key = null)
    {
        Text text = Add<Text>(name, parent);
        // Without a key the Text is plain, and its caller fills it.
        if (key != null)
            text.gameObject.AddComponent<I18nLabel>().key = key;
        return text;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        Button button = Add<Button>(name, parent);
        // The button is returned so callers can store it or add more listeners.
        button.onClick.AddListener(onClick);
        return button;
    }

    static Toggle Tgl(string name, Transform parent, UnityAction<bool> onChange)
    {
        Toggle toggle = Add<Toggle>(name, parent);
        // Tab toggles pass null and get no listener.
        if (onChange != null)
            toggle.onValueChanged.AddListener(onChange);
        return toggle;
    }
}
