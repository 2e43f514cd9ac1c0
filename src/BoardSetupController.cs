/*
 * Runs the full-screen board overlay used to set up a scenario, save a game and load one. Each
 * Show method stores the completion callback, picks the BoardSetup child whose GameObject name
 * matches, and records campaign, scenario and setup as current state. It then starts a
 * BoardSetupStepsManager sequence whose end calls SetupReady, SaveReady or LoadReady. Each flow
 * closes through Hide, which restores the main canvas, clears the current state and invokes the
 * stored callback. The GameSave region converts the current setup's SaveElement children to
 * BoardData and back, and drives SaveFileManager to write or read a whole game file.
 */
using GameSave;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static ScenarioPlayer;

[DisallowMultipleComponent]
public class BoardSetupController : MonoBehaviour 
{
    public static BoardSetupController instance;

    public GameObject mainSceneCanvas;
    public GameObject commonBoardSetup;
    public GameObject saveConfirmationScreen;
    public BoardSetupHintScreen setupHintScreen;
    public Button saveButton;
    
    public MessageScreen yesNoPrompt;
    public MessageScreen infoPrompt;

    Campaign currentCampaign;
    Scenario currentScenario;
    BoardSetup currentSetup;
    const int MAX_HINTS = 4;
    /// <summary>
    /// Called by Hide at the end of a flow; LoadGame may fill it in when a load was started without
    /// one.
    /// </summary>
    Action afterSetup;

    void Start()
    {
        instance = this;
        // Starts with the overlay hidden and the main canvas shown; the object stays inactive
        // until a Show call activates it.
        Hide();
    }

    void Hide()
    {
        mainSceneCanvas.SetActive(true);
        commonBoardSetup.SetActive(false);
        saveConfirmationScreen.SetActive(false);
        setupHintScreen.gameObject.SetActive(false);
        gameObject.SetActive(false);
        ClearCurrent();
        // Invoked after the state is cleared, so the callback sees no current campaign, scenario
        // or setup; the field itself stays set until the next Show call replaces it.
        afterSetup?.Invoke();
    }

    void ShowBoardController()
    {
        gameObject.SetActive(true);
        commonBoardSetup.SetActive(true);
        saveConfirmationScreen.SetActive(false);
        setupHintScreen.gameObject.SetActive(false);

        mainSceneCanvas.SetActive(false);
    }

    void ShowSaveConfirmation()
    {
        saveConfirmationScreen.SetActive(true);
        setupHintScreen.gameObject.SetActive(false);

        mainSceneCanvas.SetActive(false);
    }

     void ShowSetupHint()
    {
        setupHintScreen.gameObject.SetActive(true);
        saveConfirmationScreen.SetActive(false);

        mainSceneCanvas.SetActive(false);
    }

    void SetCurrent(Campaign campaign, Scenario scenario, BoardSetup setup, DifficultyLevel difficulty = DifficultyLevel.Medium)
    {
        currentCampaign = campaign;
        currentScenario = scenario;
        currentSetup = setup;
    }

    void ClearCurrent()
    {
        currentCampaign = null;
        currentScenario = null;
        currentSetup = null;
    }

    public void ShowSetup(Campaign campaign, Scenario scenario, DifficultyLevel difficultyLevel, Action afterSetup)
    {
        // Stored before anything else, so the Hide call below still runs the caller's continuation
        // when no setup matches the scenario code.
        this.afterSetup = afterSetup;
        BoardSetup proper = CreateSetup(scenario.code);
        SetCurrent(campaign, scenario, proper, difficultyLevel);
        InitSetupView(proper);

        if (proper == null)
        {
            Hide();
        }
    }

    public void ShowSave(Campaign campaign, Scenario scenario, Action afterSetup)
    {
        this.afterSetup = afterSetup;
        BoardSetup proper = CreateSetup("CampaignSave");
        SetCurrent(campaign, scenario, proper);
        InitSaveView(proper);

        if (proper == null)
        {
            Hide();
        }
    }

    public void ShowLoad(string gameName, Action afterSetup = null)
    {
        this.afterSetup = afterSetup;
        BoardSetup proper = CreateSetup("CampaignSave");
        // A load starts with no campaign or scenario; LoadGame may set them from the restored
        // campaign progress.
        SetCurrent(null, null, proper);
        InitLoadView(proper);
        // LoadGame runs after the setup is current and before InitPlayers, so players are filled
        // in from PlayerController after the restore calls. When no afterSetup was passed, it may
        // also install one that continues the campaign.
        LoadGame(gameName);
        InitPlayers(proper);

        if (proper == null)
        {
            Hide();
        }
    }

    BoardSetup CreateSetup(string setupName)
    {
        BoardSetup commonSetup = null;
        // Inactive children are included. Every setup with another name is deactivated, while a
        // match is left for the Init view to activate; when several share the name, the last one
        // found wins.
        foreach (BoardSetup setup in GetComponentsInChildren<BoardSetup>(true))
        {
            if( setup.gameObject.name.Equals(setupName) )
            {
                commonSetup = setup;
            }
            else
            {
                setup.gameObject.SetActive(false);
            }
        }

        // Callers treat null as no setup and close the overlay through Hide.
        if(commonSetup == null)
        {
            Debug.LogFormat("Cannot create setup named: " + setupName);
        }

        return commonSetup;
    }

    void EnableTokenSelector(bool enableState)
    {
        // Searches inactive children too; only the save view enables token selection.
        var tokenSelector = GetComponentInChildren<TokenSelect>(true);
        tokenSelector.EnableSelection( enableState );
    }

    void InitPlayers(BoardSetup setup)
    {
        if(setup == null)
        {
            return;
        }
        // Only setups that contain a SaveElementPlayers show the current player list.
        SaveElementPlayers playersSaveElement = setup.gameObject.GetComponentInChildren<SaveElementPlayers>( true );
        if( playersSaveElement != null )
        {
            playersSaveElement.SetPlayers(PlayerController.instance.players);
        }
    }

    void InitSetupView(BoardSetup setup)
    {
        if( setup == null )
        {
            return;
        }
        // ShowBoardController must run first: GetComponentInChildren without includeInactive only
        // finds components on active objects, so the steps manager below would not be found while
        // the overlay is hidden.
        ShowBoardController();
        EnableTokenSelector(false);
        setup.gameObject.SetActive(true);
        InitPlayers(setup);


        string caption = I18n.instance.GetValue("SetupCaptionPrepare").ToUpperInvariant();
        GetComponentInChildren<BoardSetupStepsManager>()
            .Init(BoardSetupStep.Type.Setup, setup, caption, "BoardSetupIntro", "BoardSetupOutro", SetupReady);
    }

    void InitSaveView(BoardSetup setup)
    {
        if (setup == null)
        {
            return;
        }
        ShowBoardController();
        EnableTokenSelector(true);
        setup.gameObject.SetActive(true);
        InitPlayers(setup);

        string caption = I18n.instance.GetValue("SetupCaptionSave").ToUpperInvariant();
        GetComponentInChildren<BoardSetupStepsManager>()
            .Init(BoardSetupStep.Type.Save, setup, caption, "BoardSaveIntro", "BoardSaveOutro", SaveReady);
    }

    void InitLoadView(BoardSetup setup)
    {
        if (setup == null)
        {
            return;
        }
        ShowBoardController();
        EnableTokenSelector(false);
        setup.gameObject.SetActive(true);

        // Unlike the setup and save views, players are not filled in here; ShowLoad does it after
        // LoadGame.
        string caption = I18n.instance.GetValue("SetupCaptionLoad").ToUpperInvariant();
        GetComponentInChildren<BoardSetupStepsManager>()
            .Init(BoardSetupStep.Type.Load, setup, caption, "BoardLoadIntro", "BoardLoadOutro", LoadReady);
    }

    void SetupReady()
    {
        // Without a current setup there are no hints, and the overlay closes.
        if (currentSetup != null)
        {
            Transform hintTransform = null;
            bool found = false;
            setupHintScreen.ClearHints();
            // Looks for direct children named SetupHint0 to SetupHint3, since Transform.Find with
            // a plain name does not search deeper. Gaps are allowed: with only SetupHint0 and
            // SetupHint2 present, two hints are queued. The hint screen opens only when at least
            // one hint exists.
            for (int i=0; i<MAX_HINTS; i++)
            {
                hintTransform = currentSetup.transform.Find("SetupHint" + i.ToString());
                if (hintTransform != null)
                {
                    setupHintScreen.AddHint(hintTransform.GetComponent<I18nLabel>().key);
                    found = true;
                }
            }
            if(found)
            {
                ShowSetupHint();
                return;
            }
        }
        Hide();
    }

    public void LoadReady()
    {
        Hide();
    }

    public void SetupDone()
    {
        Hide();
    }

    void SaveReady()
    {
        // The suggested name is filled in, then the save button state is recomputed for it before
        // the confirmation screen appears.
        InputField fileName = saveConfirmationScreen.transform.Find("FileName").gameObject.GetComponent<InputField>();
        if( fileName != null )
        {
            fileName.text = GenerateSaveName();
        }
        SaveFileNameChanged();
        ShowSaveConfirmation();
    }

    public void SetupCancel()
    {
        // Returns to the board view; ShowBoardController also hides the confirmation and hint
        // screens.
        ShowBoardController();
    }

    public void DoSave()
    {
        string fileName = GetCurrentSaveFileName();
        // An empty name does nothing, and the confirmation screen stays open.
        if( !string.IsNullOrEmpty(fileName) )
        {
            // Saves, then shows an info prompt whose accept closes the overlay; both the overwrite
            // path and the new-file path use it.
            Action infoAcceptAction = delegate {
                SaveGame(fileName);
                fileName = null;
                infoPrompt.Show(string.Empty, I18n.instance.GetValue("GameIsSaved"),
                    () => { Hide();}, null);
            };
            SaveFileManager manager = new SaveFileManager();
            manager.SetFile(fileName);
            // An existing file needs a yes on the overwrite prompt; declining runs no action here.
            if(manager.Exists())
            {
                string question = fileName + "\n\n";
                question += I18n.instance.GetValue("FileOverwriteQuestion");
                yesNoPrompt.Show(string.Empty, question, infoAcceptAction, null);
            }
            else
            {
                infoAcceptAction();
            }
        }
    }

    public void DontSave()
    {
        Hide();
    }

    public void CancelSave()
    {
        ShowBoardController();
    }

    public void SaveFileNameChanged()
    {
        InputField fileName = saveConfirmationScreen.transform.Find("FileName").gameObject.GetComponent<InputField>();
        if( fileName != null )
        {
            // Saving is possible only with a non-empty name.
            saveButton.interactable = fileName.text.Length > 0;
        }
    }

    string GetCurrentSaveFileName()
    {
        InputField fileName = saveConfirmationScreen.transform.Find("FileName").gameObject.GetComponent<InputField>();
        if (fileName != null)
        {
            return fileName.text;
        }
        // Null when the FileName child has no InputField; DoSave treats that like an empty name.
        return null;
    }

    string GenerateSaveName()
    {
        // Campaign title, a space, then scenario title: titles North and Bridge give North Bridge.
        // With no campaign the result starts with the space, and with neither it is empty, which
        // leaves the save button disabled.
        string saveName = "";
        if(currentCampaign != null)
        {
            saveName = currentCampaign.title;
        }
        if(currentScenario != null)
        {
            saveName +=" ";
            saveName += currentScenario.title;
        }
        return saveName;
    }
    #region GameSave

    public void SaveGame(string gameName)
    {
        // The five Save calls all run before Write, which is called once at the end.
        SaveFileManager fileManager = new SaveFileManager();
        fileManager.SetFile(gameName);
        fileManager.SavePlayers();
        fileManager.SaveCampaign();
        fileManager.SaveScenario();
        fileManager.SaveCampaignStats();
        fileManager.SaveBoard();
        fileManager.Write(); 
    }

    public void LoadGame(string gameName)
    {
        SaveFileManager fileManager = new SaveFileManager();
        fileManager.SetFile(gameName);
        // Read comes before every Restore call.
        fileManager.Read();
        fileManager.RestorePlayers();
        fileManager.RestoreCampaign();
        fileManager.RestoreScenario();
        fileManager.RestoreCampaignStats();
        fileManager.RestoreBoard();

        CampaignController.StartedCampaign campaignStart = CampaignController.instance.GetStartedCampaign();
        // Applies only when the caller gave no continuation and a campaign is in progress. The
        // scenario is looked up by the id at index scenarioNumber + 1 of the campaign's list, so
        // scenarioNumber 0 picks the id at index 1. The continuation resumes the campaign at the
        // saved difficulty and scenario number.
        if(afterSetup == null && campaignStart.campaign != null)
        {
            currentCampaign = campaignStart.campaign;
            currentScenario = FileStructureInterface.instance.scenarios.Find(x => x.id == currentCampaign.scenarioIDs[campaignStart.scenarioNumber + 1]);
            afterSetup = delegate {
                CampaignController.instance.ContinueCampaign(campaignStart.campaign.id, campaignStart.difficulty, campaignStart.scenarioNumber);
            };
        }
    }

    public GameSave.BoardData Save()
    {
        // Null when no setup is current, so no board state is produced.
        if(currentSetup == null)
        {
            return null;
        }

        var data = new BoardData();
        data.elements = new List<BoardElementData>();

        // Includes inactive elements. Only local x and y are stored, and count is filled in only
        // for SaveElementSprite, staying at its default otherwise.
        foreach( SaveElement element in currentSetup.GetComponentsInChildren<SaveElement>( true ))
        {
            var elementData = new BoardElementData();
            elementData.elementId = element.saveId;
            elementData.visibleSide = element.VisibleSide();
            elementData.positionX = element.gameObject.transform.localPosition.x;
            elementData.positionY = element.gameObject.transform.localPosition.y;
            elementData.hidden = element.IsHidden();
            elementData.removed = element.IsRemoved();
            SaveElementSprite spriteSavElement = element as SaveElementSprite;
            if(spriteSavElement != null)
            {
                elementData.count = spriteSavElement.NumberOfElements;
            }
            data.elements.Add(elementData);
        }

        return data;
    }

    public void Restore( BoardData data)
    {
        if ( data == null || currentSetup == null)
        {
            return;
        }
        List<SaveElement> allSaveElements = new List<SaveElement>();
        foreach (SaveElement element in currentSetup.GetComponentsInChildren<SaveElement>(true))
        {
            allSaveElements.Add(element);
        }

        // Saved entries are matched by saveId. Entries with no matching element are skipped, and
        // with duplicate ids the first element found is used.
        foreach( BoardElementData elementData in data.elements )
        {
            SaveElement element = allSaveElements.Find(x => x.saveId == elementData.elementId);
            // Token entries keep their current state and only get their position back.
            if(element != null && elementData.visibleSide != BoardElementVisibleSide.Token)
            {
                element.RestoreState( elementData.visibleSide, elementData.hidden, elementData.removed, elementData.count);
            }
            // Retore position for all elements, also a token
            if( element != null)
            {
                // Z is kept from the current position, because only x and y are saved.
                Vector3 moved = element.gameObject.transform.localPosition;
                moved.x = elementData.positionX;
                moved.y = elementData.positionY;
                element.gameObject.transform.localPosition = moved;
            }
        }
    }

    [ContextMenu("Populate saveId")]
    void PopulateSaveId()
    {
        // Run from the editor context menu; numbers every SaveElement from 1 in hierarchy order,
        // inactive ones included. Rerunning after the hierarchy changes can renumber elements, and
        // saved boards find elements only by these ids.
        int id = 1;
        foreach (SaveElement element in GetComponentsInChildren<SaveElement>(true))
            element.saveId = id++;
    }

    [ContextMenu("Reset saveId")]
    void ResetSaveId()
    {
        // Sets every id to 0, so all elements share one id until they are renumbered.
        foreach (SaveElement element in GetComponentsInChildren<SaveElement>(true))
            element.saveId = 0;
    }

    #endregion
}
